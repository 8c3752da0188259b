// Stand-in for the map renderer's controller (MapController): keeps the view state the gestures change; draws no map.
public class MapController
{
    public float OffsetX, OffsetY;   // sum of MoveOffset calls, in screen pixels
    public double ZoomLevel = 10;    // the map's zoom level
    public float Tilt;               // sum of OverlookDelta calls
    public int RenderCount;          // DidRender calls

    public void MoveOffset(float x, float y) { OffsetX += x; OffsetY += y; }
    public void DidRender() { RenderCount++; }
    public double GetZoomLevel() => ZoomLevel;
    public void SetZoomLevel(double level) { ZoomLevel = level; }
    public void OverlookDelta(float delta) { Tilt += delta; }
}
