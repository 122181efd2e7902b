/*
 * Unity component whose Start and Update callbacks currently perform no actions.
 */
using UnityEngine;

public class ProjectilePoint : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
