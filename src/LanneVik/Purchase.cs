/*
 * Serializable server document recording a purchase by its product code.
 */
using System;
using Evrario;

namespace LanneVik
{
    [Serializable]
    public class Purchase : ServerObjectDocument
    {
        public string productCode;
    }
}
