// Stand-in for 2D Toolkit (tk2d): sprites, text meshes, UI buttons and progress bars as components.
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    /// <summary>The sprite shown, by name in its collection.</summary>
    public string spriteName;

    public void SetSprite(string name) => spriteName = name;
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;

    /// <summary>A tap on the item, as the UI camera would report it.</summary>
    public void SimulateClick()
    {
        if (OnClick != null)
            OnClick();
    }
}

public class tk2dUIProgressBar : MonoBehaviour
{
    public tk2dClippedSprite clippedSpriteBar;
    float percent;

    /// <summary>Filled fraction, kept within 0 to 1.</summary>
    public float Value
    {
        get { return percent; }
        set { percent = Math.Clamp(value, 0f, 1f); }
    }
}
