using System.Collections.Generic;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// A prefab plate and the plates made from it.
    /// </summary>
    public class Pool
    {
        public Plate prefab;
        public List<Plate> instances = new List<Plate>();

        /// <summary>A created plate: a destroyed one again, or else a new clone of the prefab.</summary>
        public Node Create()
        {
            Plate plate = instances.Find(instance => !instance.states.create);
            if (plate == null)
            {
                plate = new Plate { name = prefab.name };
                instances.Add(plate);
            }
            plate.Create(true);
            return plate;
        }
    }

    /// <summary>
    /// One of a skin's groups of pools.
    /// </summary>
    public class Pools
    {
        public List<Pool> pools = new List<Pool>();

        public Pool GetPool(int index) => pools[index];

        /// <summary>A random pool from index to the last.</summary>
        public Pool GetRandomPool(int index) => pools[UnityEngine.Random.Range(index, pools.Count)];
    }
}
