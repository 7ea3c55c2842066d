/*
 * Turns particle collisions from the water system on this object into a world-space box and
 * reports it to listeners. Unity calls OnParticleCollision once per collided object. The handler
 * copies that object's collision events into a reusable buffer and scans the intersection points
 * for the per-axis extremes. It then builds a Bounds from their midpoint and extent and passes it
 * to OnShowerCollision. ShowerStart and ShowerEnd only start and stop the same particle system
 * that the handler reads.
 */
using UnityEngine;
using System;

public class CocoMakeupShowerhead : MonoBehaviour
{
    public System.Action<Bounds> OnShowerCollision;

    ParticleSystem m_WaterParticle;
    /// <summary>
    /// Reusable event buffer so collisions don't allocate each time; it only ever grows, starting
    /// at 16 slots.
    /// </summary>
    private ParticleCollisionEvent[] mCollisionEvents = new ParticleCollisionEvent[16];
    /// <summary>
    /// Looks up the ParticleSystem on first use and caches it, so every member works on the same
    /// component.
    /// </summary>
    ParticleSystem WaterParticle
    {
        get
        {
            if (m_WaterParticle == null)
            {
                m_WaterParticle = GetComponent<ParticleSystem>();
            }
            return m_WaterParticle;
        }
    }

    /// <summary>
    /// IsAlive stays true after ShowerEnd until the last emitted particle has died, so this can lag
    /// behind Stop.
    /// </summary>
    public bool ShowerIsRunning
    {
        get
        {
            return WaterParticle.IsAlive();
        }
    }

    public void ShowerStart()
    {
        WaterParticle.Play();
    }

    public void ShowerEnd()
    {
        WaterParticle.Stop();
    }

    private void OnParticleCollision(GameObject pOther)
    {
        // Unity's safe size is large enough to hold every collision event of this system, so the
        // buffer is resized before it is filled.
        int len = WaterParticle.GetSafeCollisionEventSize();
        if (mCollisionEvents.Length < len)
        {
            mCollisionEvents = new ParticleCollisionEvent[len];
        }

        // Only events involving pOther are written, and the return value is how many slots are
        // valid.
        int numCollisionEvents = WaterParticle.GetCollisionEvents(pOther, mCollisionEvents);

        // The first event seeds both accumulators, so the loop starts at index 1.
        Vector3 intersection = mCollisionEvents [0].intersection;
        Vector3 max = intersection;
        Vector3 min = intersection;


        // In this loop max keeps the smallest coordinate on each axis and min keeps the largest,
        // which is why the size below needs Abs.
        for (int i = 1; i < numCollisionEvents; i++)
        {
            intersection = mCollisionEvents [i].intersection;
            if (intersection.x < max.x)
            {
                max.x = intersection.x;
            }
            if (intersection.y < max.y)
            {
                max.y = intersection.y;
            }
            if (intersection.z < max.z)
            {
                max.z = intersection.z;
            }
            if (intersection.x > min.x)
            {
                min.x = intersection.x;
            }
            if (intersection.y > min.y)
            {
                min.y = intersection.y;
            }
            if (intersection.z > min.z)
            {
                min.z = intersection.z;
            }
        }

        // Example: points (0,0,0) and (2,4,6) give max=(0,0,0) and min=(2,4,6), so center=(1,2,3)
        // and size=(-2,-4,-6), which Abs turns into (2,4,6).
        var center = (max + min) / 2;

        var size = max - min;
        size.x = Mathf.Abs(size.x);
        size.y = Mathf.Abs(size.y);
        size.z = Mathf.Abs(size.z);

        var bounds = new Bounds(center, size);
        // No listener means the computed box is dropped.
        if (OnShowerCollision != null)
        {
            OnShowerCollision(bounds);
        }
    }
}
