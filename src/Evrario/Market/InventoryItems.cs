/*
 * Declares an empty class with no members or behaviour.
 */
using UnityEngine;
using Core.Utils;
using Evrario;

using LanneVik;

namespace Evrario.Market
{
    public class InventoryItems
    {
    }
}
