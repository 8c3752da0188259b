// Stand-in for the map renderer's controller (MapController): keeps the view state the gestures change; in place of
// drawing the map, each render prints one line with that state.
using System;
using System.Globalization;

public class MapController
{
    public float OffsetX, OffsetY;   // sum of MoveOffset calls, in screen pixels
    public double ZoomLevel = 10;    // the map's zoom level
    public float Tilt;               // sum of OverlookDelta calls
    public int RenderCount;          // DidRender calls

    public void MoveOffset(float x, float y) { OffsetX += x; OffsetY += y; }
    public void DidRender()
    {
        RenderCount++;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "map: offset {0:0.###},{1:0.###} zoom {2:0.###} tilt {3:0.###}", OffsetX, OffsetY, ZoomLevel, Tilt));
    }
    public double GetZoomLevel() => ZoomLevel;
    public void SetZoomLevel(double level) { ZoomLevel = level; }
    public void OverlookDelta(float delta) { Tilt += delta; }
}
