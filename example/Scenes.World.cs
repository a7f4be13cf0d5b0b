// The world's areas (walkable and camera), the main camera with its drag panner, and the world edge
// marker with the lock label children the code looks up by name.
using UnityEngine;
using UnityEngine.UI;
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.CameraControl;

public static partial class Scenes
{
    static partial void AddWorldObjects(GameInstaller installer)
    {
        installer.WorldBounds.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(16f, 8f);
        installer.CameraBounds.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(28f, 10f);

        // Under World, so Camera.main is there when the world's objects wake.
        Camera camera = Add<Camera>("World/MainCamera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Add<CameraController>("World/MainCamera");
        Add<CameraPanner>("World/MainCamera/Panner");

        Add<WorldBoundaryBehaviour>("World/WorldBoundary");
        Add<Canvas>("World/WorldBoundary/LockBehaviour/Canvas");
        Add<Text>("World/WorldBoundary/LockBehaviour/Canvas/LevelText");
        Add<ExpansionLockBehaviour>("World/WorldBoundary/LockBehaviour");
        Add<ExpansionLockRenderer>("World/WorldBoundary/LockBehaviour");
    }
}
