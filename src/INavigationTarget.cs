/*
 * Contract for a navigation target: an integer ID plus a 2D collider.
 */
using UnityEngine;

public interface INavigationTarget
{
    int NavigationID { get; }

    Collider2D Collider
    {
        get;
    }
}
