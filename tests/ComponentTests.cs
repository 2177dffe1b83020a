/*
 * Tests three scene components by building each on objects the way a scene holds them and checking
 * the result once they wake. Placed keeps a component inside an inactive parent until its fields
 * are wired, then detaches and activates it, so the component's startup code sees those fields.
 * The PictureTaker fact instead opens the Cobra minigame and calls the view's protected
 * SaveAnimalData by reflection. It then checks the camera framing, the result texture, the
 * animal's layers and the saved picture's size.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The small scene components: the PictureTaker a minigame uses to save the animal's picture, a localized sign texture,
/// and objects scaled and anchored by the device type.
/// </summary>
public class ComponentTests : GameTest
{
    private static GameObject Child(GameObject parent, string name, Vector3 position, Vector3 scale)
    {
        GameObject child = Child(parent, name, position);
        child.transform.localScale = scale;
        return child;
    }

    // A scene object: built inactive with its component wired, then woken as the scene loads it.
    private static T Placed<T>(Vector3 position, Vector3 scale, Action<T> wire) where T : Component
    {
        // Adding T under an inactive parent keeps Unity from waking it before wire has set its
        // fields. Activating it only afterwards runs its startup with the fields in place.
        GameObject holder = new GameObject("Scene");
        holder.SetActive(false);
        GameObject placed = Child(holder, typeof(T).Name, position, scale);
        placed.AddComponent<Renderer>();
        T component = placed.AddComponent<T>();
        wire(component);
        // Detached with worldPositionStays false, so the given position and scale carry over
        // unchanged; the holder sits at the origin in any case.
        placed.transform.SetParent(null, false);
        placed.SetActive(true);
        holder.SetActive(true);
        return component;
    }

    [Fact]
    public void PictureTaker_FramesTheAnimalWithoutItsIgnoredParts_SavesIt_AndLoadPictureReadsItBack()
    {
        GameObject taker = Prefab("Prefabs/PictureTaker");
        PictureTaker pictureTaker = taker.AddComponent<PictureTaker>();
        Set(pictureTaker, "m_RenderCamera", Child(taker, "RenderCamera", new Vector3(0, 0, -10)).AddComponent<Camera>());
        Set(pictureTaker, "m_ResultRenderer", Child(taker, "Result").AddComponent<Renderer>());

        // The animal: a 200x100 body and a 50x50 head sticking out right; its shadow is kept out of the picture.
        GameObject cobra = Prefab("Minigames/Sounds/Animals/Cobra");
        Child(cobra, "Body", Vector3.zero, new Vector3(200, 100, 1)).AddComponent<Renderer>();
        Child(cobra, "Head", new Vector3(125, 25, 0), new Vector3(50, 50, 1)).AddComponent<Renderer>();
        GameObject shadow = Child(cobra, "Shadow", new Vector3(0, -300, 0), new Vector3(400, 400, 1));
        shadow.AddComponent<Renderer>();
        MinigameAnimal animal = cobra.AddComponent<MinigameAnimal>();
        Set(animal, "m_Type", GameEnums.eAnimal.COBRA);
        Set(animal, "m_ObjectsIgnoredByRenderCamera", new[] { shadow });
        // The scene's audio, there before any voice-over plays.
        new GameObject("AudioManager").AddComponent<AudioManager>();

        GameplayController.Instance.LoadMinigame("MainScene", "Cobra", true);
        Frames(3);
        CustomMinigameView view = Assert.IsAssignableFrom<CustomMinigameView>(CurrentView);
        // What the minigame runs on completion (SaveAnimalData is protected).
        typeof(CustomMinigameView).GetMethod("SaveAnimalData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, null);
        // Found before the two frames run, because by then the clone is gone, as the later Find
        // returning null shows.
        PictureTaker clone = GameObject.Find("PictureTaker(Clone)").GetComponent<PictureTaker>();
        Frames(2);

        Assert.True(clone.TextureReceived);
        // The camera frames the union of Body and Head, which runs from x -100 to 150 and y -50 to
        // 50. Width 250 over height 100 gives aspect 2.5, half the height gives orthographic size
        // 50, and the centre gives x 25. The shadow, reaching down to y -500, is left out.
        Assert.Equal(2.5f, clone.RenderCamera.aspect);
        Assert.Equal(50f, clone.RenderCamera.orthographicSize);
        Assert.Equal(new Vector3(25, 0, 0), clone.transform.position);
        Assert.Same(clone.ReturnTexture, clone.ResultRenderer.material.mainTexture);
        Assert.Null(GameObject.Find("PictureTaker(Clone)"));
        MinigameAnimal shown = view.GetComponentInChildren<MinigameAnimal>();
        // Every part of the animal shown in the view, the shadow included, is back on layer 0
        // after the picture.
        Assert.All(shown.GetComponentsInChildren<Transform>(), part => Assert.Equal(0, part.gameObject.layer));

        // LoadPicture on the prefab's own component reads back what the clone saved under "Cobra",
        // at the framed 250 by 100.
        Texture2D picture = pictureTaker.LoadPicture("Cobra");
        Assert.Equal(250, picture.width);
        Assert.Equal(100, picture.height);
    }

    [Fact]
    public void LocalizedTexture_ShowsTheLanguagesTexture_OrTheEnglishOneWhenItIsMissing()
    {
        Texture2D english = new Texture2D(2, 2);
        Texture2D french = new Texture2D(2, 2);
        Resources.Add("Textures/Signs/TitleEN", english);
        Resources.Add("Textures/Signs/TitleFR", french);
        // German maps to null, so a sign in DE must fall back to the English texture.
        Resources.Add("Textures/Signs/TitleDE", null);
        Action<LocalizedTexture> wire = sign =>
        {
            Set(sign, "m_TextureBasePath", "Textures/Signs");
            Set(sign, "m_TextureBaseName", "Title");
        };

        Resources.Add("Data/Localization", new TextAsset("<Localization language='FR'/>"));
        Assert.Same(french, Placed(Vector3.zero, Vector3.one, wire).GetComponent<Renderer>().material.mainTexture);

        // After the reset, the English and null German entries are added again before the second
        // sign is placed with German as the language.
        EngineLoop.Reset();
        Resources.Add("Textures/Signs/TitleEN", english);
        Resources.Add("Textures/Signs/TitleDE", null);
        Resources.Add("Data/Localization", new TextAsset("<Localization language='DE'/>"));
        Assert.Same(english, Placed(Vector3.zero, Vector3.one, wire).GetComponent<Renderer>().material.mainTexture);
    }

    [Fact]
    public void ScaleToDevice_ScalesOnlyOnTheListedDeviceTypes()
    {
        SystemInfo.deviceType = DeviceType.Desktop;

        // Desktop is listed, so each axis is multiplied by 0.5 and (2, 4, 1) becomes (1, 2, 0.5).
        ScaleToDevice desktop = Placed<ScaleToDevice>(Vector3.zero, new Vector3(2, 4, 1), scale =>
        {
            scale.m_DeviceTypes = new[] { DeviceType.Console, DeviceType.Desktop };
            scale.m_ScaleRatio = 0.5f;
        });
        // Handheld is not the current device type, so the ratio of 3 is never applied.
        ScaleToDevice handheld = Placed<ScaleToDevice>(Vector3.zero, new Vector3(2, 4, 1), scale =>
        {
            scale.m_DeviceTypes = new[] { DeviceType.Handheld };
            scale.m_ScaleRatio = 3f;
        });

        Assert.Equal(new Vector3(1, 2, 0.5f), desktop.transform.localScale);
        Assert.Equal(new Vector3(2, 4, 1), handheld.transform.localScale);
    }

    [Fact]
    public void ScaleToDeviceType_ShrinksOnATablet_KeepingTheAnchoredCorner_AndLeavesAPhoneAsAuthored()
    {
        Action<ScaleToDeviceType> topLeft = sign => Set(sign, "m_AnchorPosition", ScaleToDeviceType.eAnchorPosition.TopLeft);

        // With the top-left anchor, the 200 by 100 sign at (100, 50) spans x 0 to 200 and y 0 to
        // 100. Shrunk to 120 by 60, it must keep min x 0 and max y 100, which puts its centre at
        // (60, 70).
        ScaleToDeviceType tablet = Placed(new Vector3(100, 50, 0), new Vector3(200, 100, 1), topLeft);
        // Uses == rather than Assert.Equal because Unity's Vector3 == compares within a small
        // tolerance, so float error from the 0.6 factor does not fail the check.
        Assert.True(tablet.transform.localScale == new Vector3(120, 60, 0.6f));
        Bounds bounds = tablet.GetComponent<Renderer>().bounds;
        Assert.Equal(0f, bounds.min.x, 3);
        Assert.Equal(100f, bounds.max.y, 3);

        // A 1334 by 750 screen counts as a phone, so the second sign keeps its authored scale and
        // position.
        Screen.SetResolution(1334, 750, true);
        ScaleToDeviceType phone = Placed(new Vector3(100, 50, 0), new Vector3(200, 100, 1), topLeft);
        Assert.Equal(new Vector3(200, 100, 1), phone.transform.localScale);
        Assert.Equal(new Vector3(100, 50, 0), phone.transform.localPosition);
    }
}

