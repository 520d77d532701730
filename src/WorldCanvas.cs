/*
 * Holds an artwork info tag prefab and a privately settable static Instance.
 */
using UnityEngine;
using D = GraphicUtil;
 
public class WorldCanvas : MonoBehaviour
{
    public ArtworkInfoTagUI artworkInfoTagUIPrefab;

    public static WorldCanvas Instance { get; private set; }

}
