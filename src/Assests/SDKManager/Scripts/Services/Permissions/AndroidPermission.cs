/*
 * Lists three Android permissions as enum values with fixed integer codes 0 to 2.
 */
using UnityEngine;

namespace Assests.SDKManager.Scripts.Services.Permissions
{
    public enum AndroidPermission
    {
        WRITE_EXTERNAL_STORAGE = 0,
        ACCESS_COARSE_LOCATION = 1,
        READ_PHONE_STATE = 2
    }
}
