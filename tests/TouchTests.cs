/*
 * Feeds single-finger touches through Input.SetTouches and steps the engine so that TouchManager
 * dispatches them. One test checks when a UIButton notifies its observers. The other paints a
 * masked ColoringAnimalCanvas and checks which pixels change and how many evaluation checkpoints
 * are hit. Tap and Drag turn world positions into screen touches, and Recorder keeps every
 * notification so that FireCount can pick out the button's fires.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Touches fed through the stand-in's Input, dispatched by TouchManager to a UIButton and to a
/// coloring canvas.
/// </summary>
public class TouchTests : GameTest
{
    /// <summary>
    /// Observer that keeps every notification with its subject and arguments, in arrival order.
    /// </summary>
    private class Recorder : IObserver
    {
        public readonly List<KeyValuePair<ISubject, object>> m_Notifications = new List<KeyValuePair<ISubject, object>>();

        public void OnNotify(ISubject subject, object args)
        {
            m_Notifications.Add(new KeyValuePair<ISubject, object>(subject, args));
        }
    }

    private static Touch Finger(Vector3 worldPosition, TouchPhase phase)
    {
        Touch touch = new Touch();
        touch.fingerId = 0;
        // The touch position is the screen point of the given world position.
        touch.position = ScreenPoint(worldPosition);
        touch.phase = phase;
        return touch;
    }

    // One finger: down at 'from', moved to 'to', lifted there; each phase one frame.
    private static void Tap(Vector3 from, Vector3 to)
    {
        // Each phase runs for one frame of its own.
        Input.SetTouches(Finger(from, TouchPhase.Began));
        EngineLoop.Step();
        Input.SetTouches(Finger(to, TouchPhase.Moved));
        EngineLoop.Step();
        Input.SetTouches(Finger(to, TouchPhase.Ended));
        EngineLoop.Step();
        // An empty touch list lifts the finger before the next tap begins.
        Input.SetTouches();
        EngineLoop.Step();
    }

    private static Texture2D Filled(int size, System.Func<int, float> alphaOfColumn)
    {
        Texture2D texture = new Texture2D(size, size);
        for (int y = 0; y < size; y++)
        {
            for (int x = 0; x < size; x++)
            {
                // Every pixel is white; only its alpha varies, taken from the pixel's column.
                texture.SetPixel(x, y, new Color(1, 1, 1, alphaOfColumn(x)));
            }
        }
        texture.Apply();
        return texture;
    }

    private static int FireCount(UIButton button, Recorder recorder)
    {
        // Counts only the notifications that the button itself recognises as a fire.
        return recorder.m_Notifications.FindAll(n => button.IsFired(n.Key, n.Value)).Count;
    }

    [Fact]
    public void Button_FiresOnlyForAnEnabledPressReleasedOnIt()
    {
        MainCamera();
        GameObject buttonObject = new GameObject("Button");
        buttonObject.AddComponent<BoxCollider>();
        UIButton button = buttonObject.AddComponent<UIButton>();
        Recorder recorder = new Recorder();
        button.RegisterObserver(recorder);
        // One step after setup, before any touch arrives.
        EngineLoop.Step();

        // The release point (0.2, 0.1) is still within the default 1 × 1 box collider centred at
        // the origin, so this counts as a fire.
        Tap(Vector3.zero, new Vector3(0.2f, 0.1f, 0));
        Assert.Equal(1, FireCount(button, recorder));

        // Pressed on it, released off it.
        Tap(Vector3.zero, new Vector3(3, 0, 0));
        Assert.Equal(1, FireCount(button, recorder));

        // A disabled button ignores a tap even when both press and release land on it.
        button.SetEnabled(false);
        Tap(Vector3.zero, Vector3.zero);
        Assert.Equal(1, FireCount(button, recorder));
    }

    [Fact]
    public void ColoringCanvas_DragPaintsInsideMaskAndCountsHits_StrokeOutsidePaintsNothing()
    {
        MainCamera();

        // Mask 32x32: paintable on its left half only.
        Texture2D mask = Filled(32, x => x < 16 ? 1 : 0);
        // A fully opaque 4 × 4 brush.
        Texture2D brush = Filled(4, x => 1);

        // The canvas covers world x and y from -2 to 2; its left half is paintable.
        GameObject canvasObject = new GameObject("BodyCanvas");
        // A 4 × 4 collider takes touches across the whole canvas.
        canvasObject.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        ColoringAnimalCanvas canvas = canvasObject.AddComponent<ColoringAnimalCanvas>();
        GameObject quad = new GameObject("BodyCanvasRenderer");
        quad.transform.SetParent(canvasObject.transform, false);
        // The renderer's quad is scaled to the same 4 × 4 units as the collider.
        quad.transform.localScale = new Vector3(4, 4, 1);
        Renderer renderer = quad.AddComponent<Renderer>();
        // The mask goes in _SrcTex, the texture that the evaluation below also reads.
        renderer.material.SetTexture("_SrcTex", mask);
        canvas.m_Renderer = renderer;
        canvas.BrushTexture = brush;
        canvas.BrushScale = 8;
        canvas.BrushColor = Color.red;
        canvas.PointID = Color.red.ToString();

        ColoringCanvasEvaluation evaluation = new GameObject("BodyCanvasEvaluation").AddComponent<ColoringCanvasEvaluation>();
        evaluation.Canvas = canvas;
        evaluation.Renderer = renderer;
        evaluation.TextureName = "_SrcTex";
        evaluation.CustomCompleteRatio = 0.9f;
        // Checkpoints are built from the mask before the canvas is initialised.
        evaluation.GenerateReadableTextureCheckpoints();
        canvas.Evaluation = evaluation;
        canvas.Initialize(null, null, null);
        EngineLoop.Step();

        // A drag from inside the mask across into its transparent half.
        Drag(new Vector3(-1.5f, 0, 0), new Vector3(-1, 0, 0), new Vector3(-0.5f, 0, 0), Vector3.zero, new Vector3(0.5f, 0, 0),
            new Vector3(1, 0, 0), new Vector3(1.5f, 0, 0));

        Texture2D shown = (Texture2D)renderer.material.mainTexture;
        Assert.Equal(Color.red, shown.GetPixel(224, 256));
        Assert.Equal(Color.red, shown.GetPixel(250, 256));
        Color[] painted = shown.GetPixels();
        for (int i = 0; i < painted.Length; i++)
        {
            // Every pixel in the right half of the columns must stay fully transparent, because
            // the mask stops paint at x = 0.
            if (i % shown.width >= shown.width / 2)
            {
                Assert.Equal(0f, painted[i].a);
            }
        }
        int hits = evaluation.HitCount;
        // Some checkpoints are hit but not all, so the drag leaves the canvas short of complete.
        Assert.InRange(hits, 1, evaluation.CheckPointCount - 1);

        // A stroke wholly in the transparent half.
        Drag(new Vector3(1, 1, 0), new Vector3(1.5f, -1, 0));

        // A stroke outside the mask leaves every pixel and the hit count unchanged.
        Assert.Equal(painted, shown.GetPixels());
        Assert.Equal(hits, evaluation.HitCount);
    }
}
