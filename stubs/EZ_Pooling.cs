// Stand-in for the EZ_Pooling asset: the pool manager that src/ calls, on the shared Pool of the
// SmartPool stand-in.
using UnityEngine;

namespace EZ_Pooling
{
    public class EZ_PoolManager : MonoBehaviour
    {
        public static EZ_PoolManager Instance;
        Pool pool;

        void Awake()
        {
            Instance = this;
            pool = new Pool(transform);
        }

        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation) =>
            Instance.pool.Spawn(prefab.gameObject, position).transform;

        public static void Despawn(Transform copy) => Instance.pool.Despawn(copy.gameObject);
    }
}
