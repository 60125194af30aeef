/*
 * Plays a pooled floating text effect. ShowFX pops a tk2d text mesh up at a position with an
 * overshooting scale and fades it in. It then drifts the text further up while shrinking and
 * fading it out. Finally it deactivates the text and returns it to ObjectPool.
 */
using UnityEngine;
using DG.Tweening;
using VellaDor.Zombie.Player;
using VellaDor.Zombie.Battle.Action;

public class HUDTextFX : MonoBehaviour
{
    public tk2dTextMesh text;
    public static Color[] colorlist = { Color.red, new Color32(188, 0, 255, 255), new Color32(255, 47, 0, 255) };

    public void ShowFX(string text, Vector3 startPosition, Vector3 size, float yOffset, Color color)
    {
        size *= 0.75f;
        this.text.text = text;
        this.text.color = color;
        this.text.DOFade(0f, 0.01f).OnComplete(() =>
        {
            this.text.DOFade(1f, 0.3f);
        });

        transform.position = startPosition;
        transform.DOScale(size, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // Runs after the pop-in and rises 3 units above the first rise.
            transform.DOMoveY(startPosition.y + yOffset + 3f, 0.4f);
            transform.DOScale(size / 2f, 0.45f);
            this.text.DOFade(0, 0.5f).OnComplete(() =>
            {
                gameObject.SetActive(false);
                ObjectPool.Recycle(this);
            });
        });
        transform.DOMoveY(startPosition.y + yOffset, 0.4f);

    }
}
