/*
 * Each time this object is enabled, a routine built once in Awake and tied to Yield.WaitForUpdate
 * is restarted to run ApplyForce. ApplyForce finds colliders within Radius on the chosen Layers
 * and gives each attached rigidbody an outward impulse.
 */
using Rock.Unity;
using System.Collections.Generic;
using UnityEngine;
public class PhysicsShockwave : MonoBehaviour
{
    public float Radius = 10.0f;
    public float Force = 4.0f;
    public LayerMask Layers = -1;
    public int MaxHits = 32;
    private Routine m_routine;
    private void Awake()
    {
        m_routine = new Routine(this, ApplyForce, Yield.WaitForUpdate);
    }
    private void OnEnable()
    {
        m_routine.Restart();
    }
    private void ApplyForce()
    {
        var list = new List<Rigidbody>();
        using (var colliders = gameObject.scene.GetPhysicsScene().OverlapSphere(transform.position, Radius, MaxHits, Layers, QueryTriggerInteraction.UseGlobal))
        {
            foreach(var collider in colliders)
            {
                // Several colliders can share one rigidbody, so each body is listed once and gets
                // a single impulse.
                if (collider.attachedRigidbody != null && !list.Contains(collider.attachedRigidbody))
                {
                    list.Add(collider.attachedRigidbody);
                }
            }
        }
        foreach(var body in list)
        {
            // The upwards modifier of 1.0 shifts the explosion point below the body, so the push
            // also tends to lift it.
            body.AddExplosionForce(Force, transform.position, Radius, 1.0f, ForceMode.Impulse);
        }
    }
}
