/*
 * Advances a particle one step: the velocity is updated first and capped at MaxSpeed, and then the
 * position moves by the new velocity.
 */
using UnityEngine;

public static class Integrator
{
    public static void Integrate(Particle item)
    {
        item.Velocity += item.Acceleration * Time.deltaTime;
        if (item.Velocity.magnitude > item.MaxSpeed)
        {
            item.Velocity = item.Velocity.normalized * item.MaxSpeed;
        }
        // Velocity is a Vector2; as a Vector3 its z is zero, so it can be added to the 3D
        // position.
        Vector3 velocity = item.Velocity;
        item.transform.position += velocity * Time.deltaTime;
    }

}
