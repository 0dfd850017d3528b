using System.Collections.Generic;

using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    /// <summary>
    /// Implement this interface on any script to handle collision events, the script
    /// just needs to be attached to a game object in the scene
    /// </summary>
    public interface ICollisionHandler
    {
        /// <summary>
        /// Handle a collision
        /// </summary>
        /// <param name="obj">Game object that collided</param>
        /// <param name="collision">Collision info, if particle system is being used, or null if ray cast</param>
        /// <param name="collisionCount">Collision count, only valid when collision is not null</param>
        void HandleCollision(GameObject obj, List<ParticleCollisionEvent> collision, int collisionCount);
    }
}
