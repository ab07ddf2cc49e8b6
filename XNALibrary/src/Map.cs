/*
 * Stores a fixed-size grid of Cell values and answers neighbourhood queries on it. Cells are
 * written with AddGridCell and read back as copies, since Cell is a value type. A traversibility
 * of 0 means walkable, and any other value blocks. IsInMap guards the lookups, IsTraversable
 * combines that check with the walkable test, and AdjacentTraversableCells uses IsTraversable to
 * list the walkable cells among the eight neighbours.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// Map class. Controls the game map. This map will contain all the cells for the map.
    /// This class also handles the border, which is just a cell that is non traversable.
    /// that is drawn around the playing field.
    /// </summary>
	public class Map
	{
        /// <summary>
        /// Indexed [row, column], the reverse of the (column, row) order the public methods take. A
        /// cell never set through AddGridCell holds default values, including traversibility 0, so
        /// it counts as walkable.
        /// </summary>
        public Cell[,] grid;

        public int width;
        public int height;

        /// <summary>
        /// width and height must stay in step with the grid's dimensions, because IsInMap checks
        /// against these fields, not against the array.
        /// </summary>
        public Map(int width, int height)
        {
            this.width = width;
            this.height = height;
            grid = new Cell[height, width];
        }

        /// <summary>
        /// Takes the cell's position, traversabilit value, and the cell's column and row
        /// and stores it in the map grid.
        /// </summary>
        /// <param name="cellPos"></param>
        /// <param name="traverseValue"></param>
        /// <param name="column"></param>
        /// <param name="row"></param>
        public void AddGridCell(Vector2 cellPos, int traverseValue, int column, int row)
        {
            // Adding at a position that already holds a cell overwrites it. The position vector is
            // stored as given and is not derived from column and row.
            if (IsInMap(column, row))
            {
                // Declared without new and filled field by field, which the language allows only
                // for a struct, so the grid receives a copy.
                Cell cell;
                cell.position = cellPos;
                cell.traversibility = traverseValue;
                cell.cellImage = null;
                cell.column = column;
                cell.row = row;
                grid[row, column] = cell;
            }
            else
            {
                // An out-of-range column or row throws a plain Exception rather than writing
                // outside the array.
                throw new Exception("Cell not within the bounds of the map.");
            }
        }

        #region Check Map Bounds and see if all is traversable.

        /// <summary>
        /// Public Bool to check whether something is in the map.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        public bool IsInMap(int column, int row)
        {
            // Lower bounds are inclusive and upper bounds exclusive. On a 10 by 8 map, column 9
            // row 7 is inside, while column 10 is not.
            return (column >= 0 && column < width && row >= 0 && row < height);
        }

        /// <summary>
        /// Public bool to check if a cell is traversable.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        public bool IsTraversable(int column, int row)
        {
            if (IsInMap(column, row))
            {
                // Only an exact 0 is walkable; negative and positive values both block.
                if (grid[row, column].traversibility == 0)
                {
                    return true;
                }
            }
            // Out-of-bounds coordinates return false instead of throwing, which lets the neighbour
            // scan below probe past the edges.
            return false;
        }

        #endregion

        #region Get Map Values.

        /// <summary>
        /// Only the given cell is bounds-checked, not its neighbour, so callers must make sure the
        /// neighbour exists. On the top row, this array access throws IndexOutOfRangeException. The
        /// same holds at the matching edge for each method below, and each returns a copy of the
        /// Cell.
        /// </summary>
        public Cell AdjacentCellUp(int column, int row)
        {
            if (IsInMap(column, row))
            return grid[row - 1, column];
            else
            throw new Exception("Cell not within the bounds of the map.");
        }

        public Cell AdjacentCellUpperRight(int column, int row)
        {
            if (IsInMap(column, row))
            return grid[row - 1, column + 1];
            else
            throw new Exception("Cell not within the bounds of the map.");
        }

        public Cell AdjacentCellRight(int column, int row)
        {
            if (IsInMap(column, row))
            return grid[row, column + 1];
            else
            throw new Exception("Cell not within the bounds of the map.");
        }

        public Cell AdjacentCellLowerRight(int column, int row)
        {
            if (IsInMap(column, row))
            return grid[row + 1, column + 1];
            else
            throw new Exception("Cell not within the bounds of the map.");
        }

        public Cell AdjacentCellDown(int column, int row)
        {
            if (IsInMap(column, row))
            return grid[row + 1, column];
            else
            throw new Exception("Cell not within the bounds of the map.");
        }

        public Cell AdjacentCellLowerLeft(int column, int row)
        {
            if (IsInMap(column, row))
            return grid[row + 1, column - 1];
            else
            throw new Exception("Cell not within the bounds of the map.");
        }

        public Cell AdjacentCellLeft(int column, int row)
        {
            if (IsInMap(column, row))
            return grid[row, column - 1];
            else
            throw new Exception("Cell not within the bounds of the map.");
        }

        public Cell AdjacentCellUpperLeft(int column, int row)
        {
            if (IsInMap(column, row))
            return grid[row - 1, column - 1];
            else
            throw new Exception("Cell not within the bounds of the map.");
        }

        #endregion

        #region Get Adjacent Cells.
        /// <summary>
        /// This is an iterator block. It uses the yield return syntax to create cells for traversable cells adjacent to the cell in the parameter.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public IEnumerable<Cell> AdjacentTraversableCells(int column, int row)
        {
            // Runs lazily: nothing is checked until the result is enumerated, and the grid is read
            // at that moment. Neighbours come out clockwise starting from up. For the corner (0,0)
            // of an all-walkable 3 by 3 map, it yields right (1,0), lower right (1,1) and down
            // (0,1).
            if (IsTraversable(column, row - 1)) // Up
            {
                // The centre cell itself is never checked, so coordinates outside the map still
                // yield whichever neighbours lie inside and are walkable.
                yield return grid[row - 1, column];
            }
            // Diagonals are tested on their own, regardless of whether the straight neighbours
            // beside them are blocked.
            if (IsTraversable(column + 1, row - 1)) // Upper Right
            {
                yield return grid[row - 1, column + 1];
            }
            if (IsTraversable(column + 1, row)) // Right
            {
                yield return grid[row, column + 1];
            }
            if (IsTraversable(column + 1, row + 1)) // Lower Right
            {
                yield return grid[row + 1, column + 1];
            }
            if (IsTraversable(column, row + 1)) // Down
            {
                yield return grid[row + 1, column];
            }
            if (IsTraversable(column - 1, row + 1)) // Lower Left
            {
                yield return grid[row + 1, column - 1];
            }
            if (IsTraversable(column - 1, row)) // Left
            {
                yield return grid[row, column - 1];
            }
            if (IsTraversable(column - 1, row - 1)) // Upper Left
            {
                yield return grid[row - 1, column - 1];
            }
        }
        #endregion
    }
}
