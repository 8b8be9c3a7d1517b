/*
 * Groups particles by texture, keeping one CParticleSystem per texture and creating it the first
 * time that texture is added. Tick and Render pass the call on to every system held.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alneren.XNA.Graphics;

namespace Alneren.XNA
{
    public class CParticleSystems
    {
        #region Fields

        /// <summary>
        /// Keyed by Texture2D, so particles sharing a texture end up in the same system.
        /// </summary>
        private Dictionary<Texture2D, CParticleSystem> myParticleSystems = new Dictionary<Texture2D, CParticleSystem>();

        #endregion

        public void Add(Texture2D texture, CParticle particle)
        {
            CParticleSystem particleSystem;
            // If no system exists for this texture, one is created and stored before the particle
            // is handed over.
            if (!myParticleSystems.TryGetValue(texture, out particleSystem))
            {
                particleSystem = new CParticleSystem(texture);
                myParticleSystems.Add(texture, particleSystem);
            }
            particleSystem.Add(particle);
        }

        public void Tick()
        {
            foreach (var particleSystem in myParticleSystems)
            {
                particleSystem.Value.Tick();
            }
        }

        /// <summary>
        /// Systems are drawn in dictionary enumeration order, which is not a guaranteed order.
        /// </summary>
        public void Render(CCamera camera)
        {
            foreach (var particleSystem in myParticleSystems)
            {
                particleSystem.Value.Render(camera);
            }
        }

    }

}
