/*
 * Declares two event-style delegates, carrying a GroundHeight and a position.
 */
using System;
using Microsoft.Xna.Framework;

namespace Backyard_Battles
{
    public delegate void dropHeart(object sender, GroundHeight g);

    public delegate void spawnDelegate(object sender, EventArgs e, Vector2 pos);
}
