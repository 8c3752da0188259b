/*
 * Checks components that stand on their own rather than whole screens: map zoom, tilt and drag
 * gestures, the in-game log viewer, mesh combining by material, the circling trail, a dragged
 * equipment button, and enemy state labels. Most tests build the objects they need in code, then
 * advance frames or time through Runtime and assert on the results. T builds the touches that
 * Runtime.SetTouches feeds in for the gesture checks. Static flags set for a test are reset in
 * finally blocks so later tests start clean.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PartsTests
    {
        /// <summary>
        /// Builds a touch from position, phase and optional delta, with the delta zero by default.
        /// </summary>
        static Touch T(float x, float y, TouchPhase p, float dx = 0, float dy = 0) =>
            new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = p };

        [Fact]
        public void MapGesturesZoomTiltAndDragOnlyInTheMapScene()
        {
            TestGame.Boot();
            MapController map = Hotfix.IO.mapController;
            double z = map.ZoomLevel;
            // Outside the Map scene the arrow keys leave zoom unchanged.
            Runtime.Key("UpArrow");
            Assert.Equal(z, map.ZoomLevel);

            SceneManager.LoadScene("Map");
            int renders = map.RenderCount;
            // In the Map scene Up adds 0.1 to zoom and Down takes it back, and each change renders
            // once (two renders).
            Runtime.Key("UpArrow");
            Assert.Equal(z + 0.1, map.ZoomLevel, 5);
            Runtime.Key("DownArrow");
            Assert.Equal(z, map.ZoomLevel, 5);
            Assert.Equal(renders + 2, map.RenderCount);

            // Two touches start 100 apart. Widening to 200 leaves zoom unchanged, and widening to
            // 300 in a 0.1 s frame raises it by 1.
            Runtime.SetTouches(T(100, 100, TouchPhase.Began), T(200, 100, TouchPhase.Began));
            Runtime.Frame();
            Runtime.SetTouches(T(50, 100, TouchPhase.Moved, -50), T(250, 100, TouchPhase.Moved, 50));
            Runtime.Frame();
            Assert.Equal(z, map.ZoomLevel, 5);
            Runtime.SetTouches(T(0, 100, TouchPhase.Moved, -50), T(300, 100, TouchPhase.Moved, 50));
            Runtime.Frame(0.1f);
            Assert.Equal(z + 1, map.ZoomLevel, 4);
            Runtime.SetTouches(T(0, 100, TouchPhase.Ended), T(300, 100, TouchPhase.Ended));
            Runtime.Frame();

            float tilt = map.Tilt;
            // Both fingers move up 10 per frame, so tilt grows by 20 × 0.1 × 1.4 = 2.8 while the 5
            // px spread leaves zoom alone.
            Runtime.SetTouches(T(100, 100, TouchPhase.Began), T(200, 100, TouchPhase.Began));
            Runtime.Frame();
            Runtime.SetTouches(T(100, 110, TouchPhase.Moved, 0, 10), T(200, 110, TouchPhase.Moved, 0, 10));
            Runtime.Frame();
            Runtime.SetTouches(T(100, 120, TouchPhase.Moved, 0, 10), T(205, 120, TouchPhase.Moved, 0, 10));
            Runtime.Frame(0.1f);
            Assert.Equal(tilt + 20 * 0.1f * 1.4f, map.Tilt, 4);
            Assert.Equal(z + 1, map.ZoomLevel, 4);
            // No touches, so later input comes from the pointer.
            Runtime.SetTouches();

            // With MapCameraMove on the scene, a pointer drag of (30, -20) on the camera moves the
            // offsets opposite to it: x - 30 and y + 20.
            Runtime.Spawn("Map", Vector3.zero, null, "MapCameraMove");
            float x = map.OffsetX, y = map.OffsetY;
            Runtime.Down("Main Camera");
            Runtime.Drag("Main Camera", 30, -20);
            Runtime.Up();
            Assert.Equal((x - 30, y + 20), (map.OffsetX, map.OffsetY));
            // The same drag over the GUI moves nothing.
            Runtime.Down("GUI");
            Runtime.Drag("GUI", 30, -20);
            Runtime.Up();
            Assert.Equal((x - 30, y + 20), (map.OffsetX, map.OffsetY));
        }

        [Fact]
        public void LogUICollectsCountsAndListsLogsAndErrors()
        {
            TestGame.Boot();
            // Builds the hierarchy LogUI expects, with the list and error views hidden at the
            // start.
            GameObject root = new GameObject("LogUI", typeof(RectTransform));
            GameObject Child(string name, GameObject parent = null)
            {
                var go = new GameObject(name, typeof(RectTransform));
                go.transform.SetParent((parent ?? root).transform, false);
                return go;
            }
            LogUI ui = root.AddComponent<LogUI>();
            ui.logUI2 = Child("logUI2");
            ui.content = Child("content", ui.logUI2);
            ui.logUI3 = Child("logUI3");
            ui.errorContent = Child("errorContent", ui.logUI3);
            ui.logPrefab = Child("logPrefab");
            ui.logPrefab.AddComponent<Text>();
            ui.logPrefab.AddComponent<LogPrefab>();
            ui.scroll = Child("scroll").AddComponent<Scrollbar>();
            ui.buttonText = Child("buttonText").AddComponent<Text>();
            ui.errorButtonText = Child("errorButtonText", Child("errorButton")).AddComponent<Text>();
            ui.logUI2.SetActive(false);
            ui.logUI3.SetActive(false);
            // The static flag enables the viewer; finally resets it so later tests are unaffected.
            LogUI.showLogUI = true;
            try
            {
                // After 2.1 s the viewer is active and the error count is readable, while the
                // error button is still hidden.
                Runtime.Step(2.1f);
                Assert.True(root.activeSelf);
                int errors = int.Parse(ui.errorButtonText.text);
                Assert.False(ui.errorButtonText.transform.parent.gameObject.activeSelf);
                int n = LogUI.logList.Count;
                // Each log adds one entry, and LogTool's entry starts with its prefix.
                LogTool.Log("hello");
                Debug.LogError("bad thing");
                Assert.Equal(n + 2, LogUI.logList.Count);
                Assert.StartsWith("Log: condition: [LogTool]hello", LogUI.logList[n]);
                // After one more second the error button appears and its count has gone up by one.
                Runtime.Step(1f);
                Assert.True(ui.errorButtonText.transform.parent.gameObject.activeSelf);
                Assert.Equal((errors + 1).ToString(), ui.errorButtonText.text);

                // Show lists one row per entry; clicking a row copies its text to the clipboard.
                ui.ClickShow();
                Assert.True(ui.logUI2.activeSelf);
                Text[] rows = ui.content.GetComponentsInChildren<Text>();
                Assert.Equal(LogUI.logList.Count, rows.Length);
                Assert.Contains("[LogTool]hello", rows[n].text);
                rows[n].GetComponent<LogPrefab>().Click();
                Assert.Equal(rows[n].text, GUIUtility.systemCopyBuffer);

                // Show Error hides the log list, and the last error row holds the logged error.
                ui.ClickShowError();
                Assert.False(ui.logUI2.activeSelf);
                Assert.Contains("bad thing", ui.errorContent.GetComponentsInChildren<Text>().Last().text);
            }
            finally
            {
                LogUI.showLogUI = false;
            }
        }

        [Fact]
        public void CombineChildrenMergesMeshesPerMaterial()
        {
            TestGame.Boot();
            // Two parts share material a and one uses b, under a root at x 10.
            Material a = new Material((Shader)null), b = new Material((Shader)null);
            GameObject root = new GameObject("Combine");
            root.transform.position = new Vector3(10, 0, 0);
            MeshRenderer Part(float x, Material m)
            {
                var go = new GameObject("part");
                go.transform.SetParent(root.transform, false);
                go.transform.localPosition = new Vector3(x, 0, 0);
                var mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
                go.AddComponent<MeshFilter>().sharedMesh = mesh;
                var r = go.AddComponent<MeshRenderer>();
                r.sharedMaterials = new[] { m };
                return r;
            }
            var parts = new[] { Part(1, a), Part(2, a), Part(3, b) };
            root.AddComponent<CombineChildren>();
            // After a frame the original renderers are disabled and there is one combined mesh per
            // material.
            Runtime.Frame();

            Assert.All(parts, p => Assert.False(p.enabled));
            var combined = root.GetComponentsInChildren<MeshFilter>().Where(f => f.name == "Combined mesh").ToList();
            Assert.Equal(2, combined.Count);
            Mesh ma = combined.Single(f => f.GetComponent<Renderer>().sharedMaterial == a).sharedMesh;
            // The mesh for a joins two triangles (six indices). Vertex 3, the second part's
            // origin, is at (2, 0, 0), in root space rather than world (12).
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, ma.triangles);
            Assert.Equal(new Vector3(2, 0, 0), ma.vertices[3]);
        }

        [Fact]
        public void TrailCirclesDragFollowsAndStateTextShowsEachState()
        {
            TestGame.Boot();
            var trail = new GameObject("trail");
            trail.transform.position = new Vector3(1, 2, 3);
            var f = trail.AddComponent<Forge3D.F3DTrailExample>();
            // The trail circles its start with radius Mult 4 and angle Time.time × 2: x = sin(2t)
            // × 4 + 1, z = cos(2t) × 4 + 3.
            f.Mult = 4;
            f.TimeMult = 2;
            Runtime.Step(0.5f);
            Vector3 d = trail.transform.position - new Vector3(Mathf.Sin(Time.time * 2) * 4 + 1, 2, Mathf.Cos(Time.time * 2) * 4 + 3);
            Assert.True(d.magnitude < 1e-4f);

            var btn = new GameObject("SelectEquip", typeof(RectTransform));
            btn.transform.SetParent(Model.IO.gui.transform, false);
            // TankSelectEquipBtn needs an "Icon" child with an Image before InitBtn.
            new GameObject("Icon", typeof(RectTransform), typeof(Image)).transform.SetParent(btn.transform, false);
            var sel = btn.AddComponent<TankSelectEquipBtn>();
            sel.InitBtn(EquipTable.equips[1], null);
            Vector3 start = btn.transform.localPosition;
            // Two drags of (40, 30) and (10, -5) add up, moving the button by (50, 25).
            Runtime.Down("GUI/SelectEquip");
            Runtime.Drag("GUI/SelectEquip", 40, 30);
            Runtime.Drag("GUI/SelectEquip", 10, -5);
            Runtime.Up();
            Assert.Equal(start + new Vector3(50, 25, 0), btn.transform.localPosition);

            var canvas = new GameObject("Canvas");
            new GameObject("Text", typeof(Text)).transform.SetParent(canvas.transform, false);
            var st = canvas.AddComponent<EnemyStateText>();
            // Orange and red are the exact colours expected from EnemyStateText.
            Color orange = new Color(0.9019608f, 0.509803951f, 0), red = new Color(0.9019608f, 0, 0);
            var want = new (EnemyCharacter.MonsterState, string, Color)[] {
                (EnemyCharacter.MonsterState.STAND, "休息", Color.white), (EnemyCharacter.MonsterState.CHECK, "巡逻", Color.white),
                (EnemyCharacter.MonsterState.WALK, "巡逻", Color.white), (EnemyCharacter.MonsterState.WARN, "警戒", orange),
                (EnemyCharacter.MonsterState.CHASE, "追击", orange), (EnemyCharacter.MonsterState.Attack, "攻击", red),
                (EnemyCharacter.MonsterState.RETURN, "撤退", Color.white) };
            Text text = canvas.GetComponentInChildren<Text>();
            // Each state sets both the Text child's word and its colour.
            foreach (var (s, word, color) in want)
            {
                st.SetState(s);
                Assert.Equal((word, color), (text.text, text.color));
            }
        }
    }
}
