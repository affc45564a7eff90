/*
 * Publishes the last awakened instance statically, with env defaulting to DEV.
 */
using UnityEngine;

public class NetworkSettings : MonoBehaviour
{
    public static NetworkSettings instance;
    public string env = "DEV";

    void Awake()
    {
        instance = this;
    }
}
