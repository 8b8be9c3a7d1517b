/*
 * Base for objects made either as descriptions or as live instances, with the mode fixed at
 * construction.
 */
namespace NordaVo
{
    public abstract class CInstancedAndDescription
    {
        public enum EMode
        {
            instance,
            description
        }

        private EMode myMode;

        internal CInstancedAndDescription(EMode mode)
        {
            myMode = mode;
            // Runs the subclass override before the subclass constructor body.
            Initialize();
        }

        internal abstract void Initialize();

        internal EMode Mode
        {
            get { return myMode; }
        }
    }
}
