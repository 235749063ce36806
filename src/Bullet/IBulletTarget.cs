/*
 * Implemented by objects whose hit counts as passed; Affect receives the bullet's GameObject.
 */
using UnityEngine;

namespace Bullet
{

    public interface IBulletTarget
    {
        void Affect(GameObject sender);
    }
    
}
