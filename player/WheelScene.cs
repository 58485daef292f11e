// The post-processing example's own scene, "Wheel": a wheel with its Rigidbody, the
// ExampleWheelController and a motion-vector renderer whose material comes from the scene's
// MaterialFactory.
using UnityEngine;
using UnityEngine.PostProcessing;

public static class WheelScene
{
    // The shader the scene provides for the motion-vector material.
    public const string MotionVectors = "Post FX/Motion Vectors";

    public static void Create()
    {
        Shader.provided.Add(MotionVectors);
        GameObject wheel = Build.Object("Wheel");
        wheel.AddComponent<Rigidbody>();
        ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 60;
        controller.motionVectorRenderer = wheel.AddComponent<MeshRenderer>();
        controller.motionVectorRenderer.material = wheel.AddComponent<WheelMaterials>().factory.Get(MotionVectors);
    }
}

// Holds the scene's MaterialFactory, as the post-processing behaviour does, and disposes of its
// materials when the scene goes.
public class WheelMaterials : MonoBehaviour
{
    public readonly MaterialFactory factory = new MaterialFactory();

    void OnDestroy() => factory.Dispose();
}
