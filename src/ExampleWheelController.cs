/*
 * Spins a Rigidbody about its local x axis from the up and down arrows and passes its spin, scaled
 * and clamped, to a motion shader property on an optional renderer.
 */
using UnityEngine;
public class ExampleWheelController : MonoBehaviour
{ public float acceleration;
  public Renderer motionVectorRenderer;
  Rigidbody m_Rigidbody;
  void Start()
  { m_Rigidbody = GetComponent<Rigidbody>(); m_Rigidbody.maxAngularVelocity = 100f; }
  void Update()
  { if (UnityEngine.Input.GetKey(KeyCode.UpArrow))
    { m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration); }
    else if (UnityEngine.Input.GetKey(KeyCode.DownArrow))
    { m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.Acceleration); }
    // An angular velocity x of -20 gives 0.2; beyond ±25 the clamp holds it at ±0.25.
    float speed = -m_Rigidbody.angularVelocity.x / 100f;
    if (motionVectorRenderer) { motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(speed, -0.25f, 0.25f)); }
  }
  static class Uniforms { internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount"); }
}
