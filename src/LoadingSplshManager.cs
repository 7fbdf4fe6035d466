/*
 * Splash screen that waits three seconds and then checks two Android permissions. If both are
 * granted, it reports "2" through UnityHelperFunc and loads MainScene. Otherwise it shows an
 * explanation window whose buttons call YesPermissions or NotPermissions. Each path reports "1" or
 * "2" before loading the scene, except when the app settings page is opened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Assests.SDKManager.Scripts.Services.Extentions;
using Assests.SDKManager.Scripts.Services.Permissions;
using Assests.SDKManager.Scripts.Services;

public class LoadingSplshManager : MonoBehaviour
{
    [SerializeField]
    private GameObject _permissionsExplanationWindow;


    void Start()
    {
        StartCoroutine(CheckPermissions());
    }

    IEnumerator CheckPermissions()
    {
        yield return new WaitForSeconds(3);
        if (PermissionsManager.IsPermissionGranted(AndroidPermission.WRITE_EXTERNAL_STORAGE) && PermissionsManager.IsPermissionGranted(AndroidPermission.READ_PHONE_STATE))
        {          
            UnityHelperFunc.Unity_PermissionsAllow("2");
            StartGame();
        }
        else
        {
            _permissionsExplanationWindow.SetActive(true);    
        }
    }

    /// <summary>
    /// When both PopupPermissions checks return true, opens the app settings page and does not load
    /// the scene; otherwise requests both permissions and loads the scene from the callback.
    /// </summary>
    public void YesPermissions()
    {
        _permissionsExplanationWindow.SetActive(false);

        if(MonoSingleton<PopupPermissions>.Instance.CheckSrorage() && MonoSingleton<PopupPermissions>.Instance.CheckReadPhone())
        {
            PermissionsManager.ShowAppSettings();
        }
        else
        {
            AndroidPermission[] permissions = new AndroidPermission[] { AndroidPermission.WRITE_EXTERNAL_STORAGE, AndroidPermission.READ_PHONE_STATE };
            PermissionsManager.GrantPermissions(permissions, (bool result) => {
                
                // The result decides only the reported value; the scene loads either way.
                if (result)
                {
                    UnityHelperFunc.Unity_PermissionsAllow("2");
                }
                else
                {
                    UnityHelperFunc.Unity_PermissionsAllow("1");
                }
                StartGame();               
            });
        }
    }

    public void NotPermissions()
    {
        _permissionsExplanationWindow.SetActive(false);
        UnityHelperFunc.Unity_PermissionsAllow("1");
        StartGame();
    }

    void StartGame()
    {
        SceneManager.LoadSceneAsync("MainScene", LoadSceneMode.Single);
    }
}
