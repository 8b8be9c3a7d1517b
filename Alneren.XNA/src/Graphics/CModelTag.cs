/*
 * Defines an empty model tag type and its content reader, which reads nothing from the input and
 * returns a fresh, empty CModelTag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Alneren.XNA.Graphics
{
    using System.Reflection;
    using System.Runtime.CompilerServices;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    public class CModelTag
    {
        public CModelTag()
        {
        }


    }

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    public class CModelTagReader : ContentTypeReader<CModelTag>
    {
        public static void StaticRead(ContentReader input, CModelTag existingInstance)
        {
        }

        /// <summary>
        /// existingInstance is ignored; each call creates a new tag and passes it to StaticRead.
        /// </summary>
        protected override CModelTag Read(ContentReader input, CModelTag existingInstance)
        {
            CModelTag result = new CModelTag();
            StaticRead(input, result);
            return result;
        }
    }
}
