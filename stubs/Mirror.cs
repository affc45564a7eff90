// Stand-in for Mirror networking (not served by any registry): the types the scripts name; the host sets isServer.
using UnityEngine;

namespace Mirror
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer;
    }

    public class NetworkConnection
    {
    }

    public class NetworkManager : MonoBehaviour
    {
    }
}
