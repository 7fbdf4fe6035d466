/*
 * Singleton that shows or hides the background by switching its own GameObject active or inactive;
 * Init needs no setup.
 */
using UnityEngine;
using Core.Utils;
using Core.Events;
using Evrario;

public class BackgroundManager : MonoSingleton<BackgroundManager>
{
    public BackgroundManager() { }

    protected override void Init()
    {
        
    }

    public void TurnBackgroundOn()
    {
        this.gameObject.SetActive(true);
    }

    public void TurnBackgroundOff()
    {
        this.gameObject.SetActive(false);
    }
}
