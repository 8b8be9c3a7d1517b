/*
 * Sets up one IO object and one simulation for a program: the constructor creates the IO object
 * and subscribes to its ReplaceTick event, and CreateAndRun then starts it. The simulation is
 * built only once the IO object reports its content loaded. It is then initialized, and the
 * handler switches to Tick, passing each tick's time to the simulation.
 */
using System;

namespace Alneren.XNA.Organization
{
    public class CBaseCore<IOClass, SimulationClass>
        where IOClass : CBaseIO, new()
        where SimulationClass : CBaseSimulation, new()
    {
        #region Static

        public static void CreateAndRun(out CBaseCore<IOClass, SimulationClass> createdInstance)
        {
            // Because the parameter is out, the caller's variable already holds the instance while
            // Run executes.
            createdInstance = new CBaseCore<IOClass, SimulationClass>();
            createdInstance.myIO.Run();
        }

        #endregion

        #region Fields

        private IOClass myIO;
        private SimulationClass mySimulation;

        #endregion

        #region Properties

        public IOClass IO { get { return myIO; } }
        public SimulationClass Simulation { get { return mySimulation; } }

        #endregion

        #region Instance Methods

        private static CBaseCore<IOClass, SimulationClass> myInstance;

        private CBaseCore()
        {
            // The static field is separate for each closed generic type, so the one-instance limit
            // applies per pair of type arguments.
            if (CBaseCore<IOClass, SimulationClass>.myInstance != null)
            {
                throw new InvalidOperationException("You may only have one CBaseCore in existence.");
            }
            else
            {
                CBaseCore<IOClass, SimulationClass>.myInstance = this;
                myIO = new IOClass();
                myIO.ReplaceTick += new CGame.DTick(myIO_ReplaceTick);
            }
        }

        void myIO_ReplaceTick()
        {
            if (myIO == null) { return; }

            if (myIO.LoadContentComplete && mySimulation == null)
            {
                mySimulation = new SimulationClass();
            }
            // Until then the handler stays, and tries again on the next tick.
            if (mySimulation == null) { return; }

            mySimulation.Initialize();

            // Unsubscribing here makes Initialize run only once per instance.
            myIO.ReplaceTick -= myIO_ReplaceTick;
            myIO.Tick += myIO_Tick;
        }

        void myIO_Tick()
        {
            mySimulation.Tick(myIO.LastTickTime);
        }

        public void Exit()
        {
            myIO.Exit();
        }

        #endregion

        #region Static Properties

        public static CBaseCore<IOClass, SimulationClass> Instance { get { return myInstance; } }

        #endregion
    }
}
