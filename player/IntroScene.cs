// The intro scene: the ship's fly-by with its sound, the camera following it, the Steam client and
// the display check. flyby loads "Menu" after 3.5 s.
using UnityEngine;

public static class IntroScene
{
    public static void Create()
    {
        GameObject ship = Build.Object("Ship");
        ship.AddComponent<Rigidbody2D>();
        ship.AddComponent<AudioSource>().clip = Build.Clip("Fly-by", 3);
        flyby fly = ship.AddComponent<flyby>();
        fly.x = -40;
        ship.transform.position = new Vector3(fly.x, fly.y, fly.z);

        Camera cam = Build.MainCamera();
        CameraMovement follow = cam.gameObject.AddComponent<CameraMovement>();
        follow.ship = ship.transform;
        follow.mainCamera = cam;

        Build.Add<SteamWorks>("Steam");
        Build.Add<ActivateDisplay>("Display");
    }
}
