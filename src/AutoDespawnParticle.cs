/*
 * Returns this object to SmartPool once its ParticleSystem reports it is no longer alive.
 */
using UnityEngine;

public class AutoDespawnParticle : MonoBehaviour
{
    private ParticleSystem ps;

    public void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public void Update()
    {
        if (ps && !ps.IsAlive())
        {
            SmartPool.Instance.Despawn(gameObject);
        }
    }
}
