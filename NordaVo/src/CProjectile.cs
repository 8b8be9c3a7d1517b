using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace NordaVo
{
    /// <summary>
    /// A description instance is a prototype; Create builds a live instance that registers itself
    /// in the game.
    /// </summary>
    public abstract class CProjectile : CInstancedAndDescription
    {
        public Vector2 position = Vector2.Zero;
        public float damage;
        public float slowEffect;
        public int damageType;
        public float maximumSpeed;
        public Texture2D texture;
        public SoundEffect hitEnemySound;
        private CEnemy myTarget;
        private float RotationAngle;


        public abstract CProjectile Create(Vector2 _position, CEnemy _target, float _damage, int _damageType, float _maximumSpeed, float _slowEffect, Texture2D _texture);

        /// <summary>
        /// prototype constructor
        /// </summary>
        public CProjectile() : base(EMode.description)
        {

        }

        /// <summary>
        /// actual method constructor
        /// sets up this class and adds itself to the game
        /// </summary>
        public CProjectile(Vector2 _position, CEnemy _target, float _damage, int _damageType, float _maximumSpeed, float _slowEffect, Texture2D _texture) : base(EMode.instance)
        {
            position = _position;
            Target = _target;
            damage = _damage;
            damageType = _damageType;
            maximumSpeed = _maximumSpeed;
            slowEffect = _slowEffect;
            texture = _texture;
            // Every live projectile adds itself to the game list, and Dispose is the only place
            // that removes it.
            CGame.instance.projectiles.Add(this);
        }

        internal override void Initialize()
        {

        }

        /// <summary>
        /// so this class can control what clients do with instances
        /// especial when checking for null, etc
        /// </summary>
        public CEnemy Target
        {
            // Reading Target drops a dead enemy first, so callers see null rather than a dead
            // target.
            get
            {
                CheckTarget();
                return myTarget;
            }
            set
            {
                myTarget = value;
                CheckTarget();
            }
        }

        /// <summary>
        /// renders this projectile
        /// </summary>
        internal virtual void Render(SpriteBatch begunSpriteBatch)
        {
            if (texture == null)
                return;
            // The origin is the texture center, so the sprite spins about its middle and is drawn
            // at 1.5 times size.
            begunSpriteBatch.Draw(
                texture,
                position,
                null,
                Color.White,
                RotationAngle,
                new Vector2(texture.Width * 0.5f, texture.Height * 0.5f),
                1.5f,
                SpriteEffects.None,
                0f);
        }

        /// <summary>
        /// makes this projectile move towards its target
        /// checks if this projectile should attack it's enemy
        /// </summary>
        public virtual void Tick()
        {
            // A projectile whose target died or was cleared removes itself instead of flying on.
            if (Target == null)
            {
                Dispose();
                return;
            }
            // Squared distances avoid a square root: at speed 4 a hit lands within a squared
            // distance of 8, about 2.8 pixels.
            float distance = Vector2.DistanceSquared(position, Target.position);
            if (distance <= maximumSpeed * maximumSpeed * 0.5f)
            {
                // Hitting inside this radius stops the projectile from stepping past its target
                // and turning back.
                HitEnemy(myTarget, damage, slowEffect);
                Dispose();
                return;
            }
            // One step always covers exactly maximumSpeed pixels towards the target.
            position += Vector2.Normalize(myTarget.position - position) * maximumSpeed;
            // At speed 3 the sprite turns 0.2 radians per tick; the modulo below keeps the angle
            // within one turn.
            RotationAngle += 0.2f * maximumSpeed / 3;
            float circle = (float)Math.PI * 2;
            RotationAngle %= circle;
        }

        /// <summary>
        /// this projectile should hit the enemy
        /// </summary>
        public virtual void HitEnemy(CEnemy enemy, float damage, float slow)
        {
            if (hitEnemySound != null)
                hitEnemySound.Play();
            // The slow is applied before the damage.
            enemy.Slow(slow);
            enemy.Damage(damage, damageType);
        }

        /// <summary>
        /// clears the target if it is no longer alive
        /// </summary>
        public virtual void CheckTarget()
        {
            if (myTarget == null)
                return;
            if (!myTarget.Alive)
                myTarget = null;
        }


        /// <summary>
        /// removes this projectile from the game
        /// </summary>
        public virtual void Dispose()
        {
            CGame.instance.projectiles.Remove(this);
        }
    }
}
