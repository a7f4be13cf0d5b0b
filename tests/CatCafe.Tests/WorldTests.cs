/*
 * Checks the scene's world bounds maths, the world boundary and lock label as expansions open with
 * player level, and the main camera's panning, locking, clamping and stretch-and-release. Camera
 * tests first run the engine for half a second so the scene is set up before they act. After each
 * pan they run one second and then read the camera's x position.
 */
using System.Linq;
using CatCafe.Behaviours;
using CatCafe.CameraControl;
using CatCafe.Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CatCafe.Tests
{
    /// <summary>
    /// The scene's world area is 16 x 8 and the camera area 28 x 10, both at the origin; the camera
    /// shows 5 up and 5 * 1920 / 1080 across from its centre.
    /// </summary>
    public class WorldTests : GameTest
    {
        /// <summary>
        /// Half the camera's width in world units, about 8.889.
        /// </summary>
        const float HalfView = 5f * 1920f / 1080f;
        /// <summary>
        /// Right-most camera centre in world units, about 5.111: the camera area's half-width of 14
        /// minus the half view.
        /// </summary>
        const float CameraMaxX = 14f - HalfView;

        /// <summary>
        /// Looks the camera up afresh on each use rather than caching it.
        /// </summary>
        CameraController Camera => Scenes.Find("World/MainCamera").GetComponent<CameraController>();

        float CameraX => Scenes.Find("World/MainCamera").transform.position.x;

        [Fact]
        public void WorldBoundsClampRandomOverlapAndDistribute()
        {
            WorldBounds bounds = Resolve<WorldBounds>();
            // The world spans -8..8 by -4..4, so (20, -9) clamps to the corner (8, -4).
            Vector2 inside = bounds.GetClosestInBoundsPoint(new Vector2(20f, -9f));
            Assert.Equal((8f, -4f), (inside.x, inside.y));
            // The size argument keeps the point its full value inside each edge: x is -8 + 2 = -6
            // and y is 4 - 1 = 3.
            Vector2 kept = bounds.GetClosestInBoundsPoint(new Vector2(-20f, 9f), new Vector2(2f, 1f));
            Assert.Equal((-6f, 3f), (kept.x, kept.y));
            Assert.All(Enumerable.Range(0, 20), i => Assert.True(bounds.IsPointInBounds(bounds.GetRandomPointInBounds())));
            // A box centred at 9 and 3 wide spans 7.5..10.5 and overlaps the right edge at 8.
            // Centred at 11 it spans 9.5..12.5 and does not.
            Assert.True(bounds.DoBoundsOverlap(new Bounds(new Vector3(9f, 0f), new Vector3(3f, 1f))));
            Assert.False(bounds.DoBoundsOverlap(new Bounds(new Vector3(11f, 0f), new Vector3(3f, 1f))));
            // Three points split the 16-wide area into four gaps of 4, giving -4, 0 and 4.
            Assert.Equal(new[] { -4f, 0f, 4f }, bounds.GetHorizontalDistributedPoints(3).Select(p => p.x));
            Assert.All(bounds.GetHorizontalDistributedPoints(3, 1f), p => Assert.InRange(p.y, -1f, 1f));
            Assert.Equal(new[] { -4f, 0f }, bounds.GetLeftHorizontalDistributedPoints(2, 0f).Select(p => p.x));
        }

        [Fact]
        public void AnObjectWiderThanTheBoundsIsCentred()
        {
            // A size of 9 by 5 leaves no room inside the 8 and 4 half-extents, so the point falls
            // back to the centre.
            Vector2 point = Resolve<WorldBounds>().GetClosestInBoundsPoint(new Vector2(30f, 30f), new Vector2(9f, 5f));
            Assert.Equal((0f, 0f), (point.x, point.y));
        }

        [Fact]
        public void WorldEdgeAndLockLabelFollowTheExpansions()
        {
            EngineDriver.Run(0.5f);
            Transform edge = Scenes.Find("World/WorldBoundary").transform;
            Text label = Scenes.Find("World/WorldBoundary/LockBehaviour/Canvas/LevelText").GetComponent<Text>();
            Assert.Equal(2 * HalfView + 0.5f, edge.position.x, 3);
            Assert.Equal("Unlocks at level 5", label.text);

            Resolve<WorldManager>().GetInventory().Level = 5;
            Resolve<ExpansionManager>().UpdateWorldArea();
            // The left edge -8, plus the base width 16, plus a 10-wide expansion, plus 1.
            Assert.Equal(-8f + 16f + 10f + 1f, edge.position.x, 3);
            Assert.Equal("Unlocks at level 10", label.text);
        }

        [Fact]
        public void TheLockHidesOnceEveryExpansionIsOpen()
        {
            EngineDriver.Run(0.5f);
            Resolve<WorldManager>().GetInventory().Level = 10;
            Resolve<ExpansionManager>().UpdateWorldArea();
            // Width 36 means two expansions of 10 are now open.
            Assert.Equal(-8f + 36f + 1f, Scenes.Find("World/WorldBoundary").transform.position.x, 3);
            Assert.False(Scenes.Find("World/WorldBoundary/LockBehaviour/Canvas").activeSelf);
        }

        [Fact]
        public void DragOnThePannerMovesTheCameraTheOtherWayWithinItsBounds()
        {
            EngineDriver.Run(0.5f);
            Assert.Equal(5f, UnityEngine.Camera.main.orthographicSize);
            Assert.Equal(HalfView, Camera.GetCameraSize().x, 3);

            // 1080 screen pixels cover 10 units, so 108 px make one unit. A 216 px drag moves the
            // camera 2 units the opposite way.
            EngineDriver.Drag(Scenes.Find("World/MainCamera/Panner"), new Vector2(216f, 0f));
            EngineDriver.Run(1f);
            Assert.Equal(-2f, CameraX, 2);

            // -3000 px would move it about 27.8 units right, so it clamps at CameraMaxX. The y
            // value stays 0 because the camera area is exactly as tall as the view.
            EngineDriver.Drag(Scenes.Find("World/MainCamera/Panner"), new Vector2(-3000f, 500f));
            EngineDriver.Run(1f);
            Assert.Equal(CameraMaxX, CameraX, 2);
            Assert.Equal(0f, Scenes.Find("World/MainCamera").transform.position.y, 3);

            Camera.PanToPoint(new Vector2(-3f, 2f));
            EngineDriver.Run(1f);
            Assert.Equal(-3f, CameraX, 2);
        }

        [Fact]
        public void ALockedCameraStaysPutUntilUnlocked()
        {
            EngineDriver.Run(0.5f);
            Camera.SetCameraLocked(true);
            Camera.PanToPoint(new Vector2(4f, 0f));
            EngineDriver.Run(1f);
            // While locked, the pan target is not applied. It is kept, though, and reached after
            // unlocking.
            Assert.Equal(0f, CameraX, 3);
            Camera.SetCameraLocked(false);
            EngineDriver.Run(1f);
            Assert.Equal(4f, CameraX, 2);
        }

        [Fact]
        public void AStretchyCameraOverrunsTheEdgeByAtMostTheStretchAndIsReleasedBack()
        {
            EngineDriver.Run(0.5f);
            Camera.CameraStretchy = true;
            Camera.PanByVector(new Vector2(CameraMaxX + 1.5f, 3f));
            EngineDriver.Run(1f);
            Assert.Equal(CameraMaxX + 1.5f, CameraX, 2);
            Camera.PanByVector(new Vector2(10f, 0f));
            EngineDriver.Run(1f);
            // The overrun stops at 2 units past the edge, however far the pan asks.
            Assert.Equal(CameraMaxX + 2f, CameraX, 2);
            Camera.Release();
            EngineDriver.Run(1f);
            // Release pulls the camera back inside its bounds.
            Assert.Equal(CameraMaxX, CameraX, 2);
            Camera.PanByVector(new Vector2(-40f, 0f));
            EngineDriver.Run(1f);
            Assert.Equal(-CameraMaxX - 2f, CameraX, 2);
        }
    }
}
