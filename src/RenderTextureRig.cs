/*
 * Renders an instantiated object through its own camera into an offscreen texture and copies that
 * image into a readable Texture2D. Init must run before Render, because it stores the size, spawns
 * the object under the camera and creates the target texture. Render swaps in that texture as the
 * active one, reads its pixels and then restores the texture that was active before.
 */
using Core.Utils;
using UnityEngine;

public class RenderTextureRig : BaseBehaviour
{
    [SerializeField]
    private Camera m_camera;

    private int m_resWidth;
    private int m_resHeight;
    private RenderTexture m_currentRT;
    private RenderTexture m_renderTexture;

    public void Init(GameObject gOb, int resWidth, int resHeight)
    {
        m_resWidth = resWidth;
        m_resHeight = resHeight;

        var obInstance = Instantiate(gOb, m_camera.transform);
        // A local z of 1000 puts the object straight ahead along the camera's view axis.
        obInstance.transform.localPosition = new Vector3(0, 0, 1000);

        // A texture from an earlier Init is freed before it is replaced.
        if (m_renderTexture != null) Destroy(m_renderTexture);
        // The 24 asks for a depth buffer, so the scene depth-sorts correctly.
        m_renderTexture = new RenderTexture(m_resWidth, m_resHeight, 24);
        m_camera.targetTexture = m_renderTexture;
    }

    public Texture2D Render()
    {
        m_currentRT = RenderTexture.active;

        RenderTexture.active = m_renderTexture;

        // Each call makes a new texture that the caller owns.
        Texture2D image = new Texture2D(m_resWidth, m_resHeight, TextureFormat.RGB24, false);

        m_camera.Render();

        // ReadPixels reads from RenderTexture.active, which is why the rig's texture was made
        // active.
        image.ReadPixels(new Rect(0, 0, m_resWidth, m_resHeight), 0, 0);
        // Apply pushes the read pixels to the GPU copy.
        image.Apply();
        RenderTexture.active = m_currentRT;
        return image;
    }

    protected override void OnDestroy()
    {
        // Destroying the rig does not free its texture, so it is destroyed here.
        if (m_renderTexture != null) Destroy(m_renderTexture);
    }
}
