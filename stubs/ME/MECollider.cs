// Stand-in for ME.MECollider, a collider helper the player car names; it has no members the game uses.
using UnityEngine;

namespace ME
{
    public class MECollider : MonoBehaviour { }
}
