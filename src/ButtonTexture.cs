/*
 * Holds a GUITexture with its off, over and on textures and starts on off; setting Current also
 * shows that texture on the GUITexture.
 */
using UnityEngine;

class ButtonTexture
{
    private GUITexture guiTexture;
    private Texture off, over, on;
    private Texture current;

    public ButtonTexture(GUITexture guiTexture, Texture textureOff, Texture textureOver, Texture textureOn)
    {
        this.guiTexture = guiTexture;
        off = textureOff;
        over = textureOver;
        on = textureOn;
        current = off;
    }

    public GUITexture GuiTexture
    {
        get { return guiTexture; }
    }

    public Texture Off
    {
        get { return off; }
    }

    public Texture On
    {
        get { return on; }
    }

    public Texture Over
    {
        get { return over; }
    }

    public Texture Current
    {
        get { return current; }
        // Keeps the stored and the displayed texture the same.
        set
        {
            current = value;
            guiTexture.texture = value;
        }
    }
}
