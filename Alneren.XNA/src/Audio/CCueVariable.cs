/*
 * Pairs a cue variable name with a value and writes it onto a given XNA Cue.
 */
using Microsoft.Xna.Framework.Audio;

namespace Alneren.XNA.Audio
{
    public struct CCueVariable
    {
        public string Name;
        public float Value;

        public void Apply(Cue cue)
        {
            cue.SetVariable(Name, Value);
        }
    }
}
