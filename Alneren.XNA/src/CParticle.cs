using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alneren.XNA {
    //
    // CParticle
    // ---------
    // This class is meant to be subclassed to implement particles.
    //
    // Usage
    // -----
    // - Tick() can be overridden to handle logic that will update this particle's position and size.

    public class CParticle
    {
        CParticleSystem myParticleSystem;

        public Vector3 position = Vector3.Zero;
        public Vector2 size = Vector2.One;

        internal CParticleSystem ParticleSystem
        {
            get
            {
                return myParticleSystem;
            }
            set
            {
                // A particle can belong to only one system. Once set, any further assignment
                // throws, including assigning the same system again or null.
                if ( myParticleSystem != null )
                {
                    throw new InvalidOperationException( "This particle is already owned by another particle system." );
                }
                myParticleSystem = value;
            }
        }

        public virtual void Tick()
        {
        }

        public virtual void Dispose()
        {
            // This requires the particle to have been added to a system first, because the owner
            // is otherwise null.
            myParticleSystem.CParticle_Remove(this);
        }

    }
}
