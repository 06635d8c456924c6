using Telretor.Application.Controllers;
using UnityEngine;

namespace Telretor.Application.Generators
{
    /// <summary>
    /// A part of the generator: it works only while switched on, placing what it makes at position.
    /// </summary>
    public class Components : MonoBehaviour
    {
        public Controller controller;
        public Vector3 position;

        public virtual void Reset()
        {
        }

        public virtual void Create()
        {
        }

        public bool State() => enabled;
    }
}
