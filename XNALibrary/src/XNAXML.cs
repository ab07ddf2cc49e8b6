/*
 * Parses values written in XML into XNA types; ReadFloat3 turns a space-separated triple into a
 * Vector3.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace XNALibrary
{
    public class XNAXML
    {
        #region XNA XML READ METHODS

        //------------------------------------------------------------------------------------
        // helper methods for outside written files

        /// <summary>
        /// reads an xml written vector3
        /// </summary>
        /// <param name="float3">the xml written vector3</param>
        public static Vector3 ReadFloat3(string float3)
        {
            // Splits at the first two spaces, and the remainder is the third value; "1.5 2 -3"
            // gives (1.5, 2, -3). The invariant culture keeps '.' as the decimal mark on any
            // locale.
            string val1 = float3.Substring(0, float3.IndexOf(' '));
            float3 = float3.Remove(0, val1.Length + 1);
            string val2 = float3.Substring(0, float3.IndexOf(' '));
            float3 = float3.Remove(0, val2.Length + 1);
            string val3 = float3.Substring(0, float3.Length);

            return new Vector3(float.Parse(val1, CultureInfo.InvariantCulture), float.Parse(val2, CultureInfo.InvariantCulture),
                float.Parse(val3, CultureInfo.InvariantCulture));
        }

        //------------------------------------------------------------------------------------


        #endregion
    }
}
