// Stand-in for Reign's reflection camera effect: only whether it is active (nothing is drawn here).
using UnityEngine;

namespace Reign
{
    public class ReflectionFx : MonoBehaviour
    {
        public bool isActive;
    }
}
