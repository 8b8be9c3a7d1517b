/*
 * Opens the current user's domain-scoped isolated storage once at construction and hands it out
 * through Container.
 */
using System.IO.IsolatedStorage;
using System.Xml.XPath;
using System.Xml.Xsl;


namespace Alneren.XNA.IO
{
    public class CFileIO
    {
        private IsolatedStorageFile myContainer;


        public CFileIO()
        {
            myContainer = IsolatedStorageFile.GetUserStoreForDomain();
        }

        public IsolatedStorageFile Container { get { return myContainer; } }
    }

}
