using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Records the desktop display mode at construction, before any of its own changes. The resolution
/// presets below are derived from it.
/// </summary>
public class MyGraphicsDeviceManager : GraphicsDeviceManager
{
    public int originalHeight;
    public int originalWidth;
    public MyGraphicsDeviceManager(Game game)
        : base(game)
    {
        //rememeber the original screen resolution
        this.originalHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
        this.originalWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
        this.PreferMultiSampling = true;
    }

    /// <summary>
    /// this function applys the action you want to occur, when your game is on windowed mode.
    /// </summary>
    public void UseDesktopResolutionWindow()
    {
        // Preferred sizes and IsFullScreen only take effect when the device is created or
        // ApplyChanges is called.
        this.PreferredBackBufferHeight = originalHeight-80; // 80 is the height of the taskbar
        this.PreferredBackBufferWidth = originalWidth-50; // 50 is the width of the window border
        this.IsFullScreen = false;
    }

    /// <summary>
    /// A desktop height of exactly 1080 selects 1080p. Every other height, including taller ones,
    /// falls back to 720p.
    /// </summary>
    public void SetBestAvailableForXBOX()
    {
        if (this.originalHeight == 1080)
        {
            this.PreferredBackBufferWidth = 1920;
            this.PreferredBackBufferHeight = 1080;
        }
        else
        {
            this.PreferredBackBufferWidth = 1280;
            this.PreferredBackBufferHeight = 720;
        }
        this.IsFullScreen = true;
    }
    /// <summary>
    /// this function applys the action you want to occur, when your game is on fullscreen mode.
    /// </summary>
    public void UseDesktopResolutionFullscreen()
    {
        this.PreferredBackBufferHeight = originalHeight;
        this.PreferredBackBufferWidth = originalWidth;
        this.IsFullScreen = true;
    }

    /// <summary>
    /// The base ranking must still run, because it orders the devices the manager picks from.
    /// </summary>
    protected override void RankDevices(List<GraphicsDeviceInformation> foundDevices)
    {
        //Attention: if you want to do anything there, its totally optional, but you have do call this base method at least
        base.RankDevices(foundDevices);
    }

}
