using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace NordaVo
{
    public class CMap
    {
        // The map, which is an unassigned CCell for now, since we don't have a map.
        CCell[,] myCells = new CCell[0, 0];

        public CMap()
        {

        }

        // A new map needs to be generated every time a new level is generated.
        public void NewMap(int width, int height)
        {
            myCells = new CCell[width, height];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    myCells[x, y] = new CCell(x, y);
                }
            }
        }

        // These are shortcuts to GetLength for myCells.
        public int Width
        {
            get
            {
                return myCells.GetLength(0);
            }
        }
        public int Height
        {
            get
            {
                return myCells.GetLength(1);
            }
        }

        // Often you want to make sure if a coordinate is actually in the map or it's something like -5.
        public bool InBounds(int cellX, int cellY)
        {
            if (cellX < 0)
                return false;
            if (cellY < 0)
                return false;
            if (cellX >= Width)
                return false;
            if (cellY >= Height)
                return false;
            return true;
        }

        // Fun C# stuff that enables you to say myMap[3, 5] or myMap[new Point(3, 5)] to get the cell (3, 5).
        public CCell this[int x, int y]
        {
            get
            {
                return myCells[x, y];
            }
        }
        public CCell this[Point coordinates]
        {
            get
            {
                return myCells[coordinates.X, coordinates.Y];
            }
        }

        /*
         * The A* pathfinding algorithm.
        */

        public List<Point> AStar(int fromX, int fromY, int toX, int toY, int timeLimitMS)
        {
            // Coordinates index the cell array directly, so out-of-range values throw rather than
            // return an empty path.
            return AStar(myCells[fromX, fromY], myCells[toX, toY], timeLimitMS);
        }

        public List<Point> AStar(CCell fromCell, CCell toCell, int timeLimitMS)
        {
            /// <summary>
            /// Uses A* to find the best way from one location to another.
            /// </summary>
            /// <param name="fromCell">Where to start looking for the shortest path.</param>
            /// <param name="toCell">Where to stop looking for the shortest path.</param>
            /// <param name="timeLimitMS">Maximum amount of time to look for a path in milliseconds.</param>
            /// <returns>A list of points representing the best path from the cell to the target cell.</returns>

            int tick = Environment.TickCount; // Time at start of search

            int x = fromCell.X;
            int y = fromCell.Y;

            List<Point> Answer = new List<Point>(); // Where all the points from beginning to end are being stored
            Answer.Clear();

            SortedList<int, CSearchStep> OPEN = new SortedList<int, CSearchStep>(); // Steps that haven't been explored yet
            SortedList<int, CSearchStep> CLOSED = new SortedList<int, CSearchStep>(); // Steps that have been explored and can be ignored   
            CSearchStep Found = null; // The step that found the destination

            // Add beginning point

            AStar_AddToSortedList(OPEN, new CSearchStep(x, y, null));

            int index;

            do
            {

                // was it not possible to get there?

                if (OPEN.Count == 0)
                    return new List<Point>();

                // Get minimum cost step

                float min = float.MaxValue;
                CSearchStep eval = null;

                // Every open step is rescanned for the lowest cost each round; the sorted keys
                // only give cell lookups, not cost order.
                IList<CSearchStep> lst = OPEN.Values;

                float cost;
                for (index = 0; index <= lst.Count - 1; index++)
                {
                    // Cost is the path length so far plus the straight-line distance to the goal.
                    // For example, a step 3 moves in and 4 cells from the goal costs 7.
                    cost = lst[index].GetCost(toCell.X, toCell.Y);
                    if (cost < min)
                    {
                        min = cost;
                        eval = lst[index];
                    }
                }

                // Add to CLOSED and remove from OPEN

                AStar_AddToSortedList(CLOSED, eval);
                AStar_RemoveFromSortedList(OPEN, eval);

                // Only a search from the goal to itself takes the goal from OPEN; every other
                // search finds the goal as it is reached below.
                if (eval.X == toCell.X & eval.Y == toCell.Y) { Found = eval; break; }

                // Compute one step

                if (eval.GetDepth() > (Math.Abs(fromCell.X - toCell.X) + Math.Abs(fromCell.Y - toCell.Y)) * 10 |
                    Environment.TickCount - tick > timeLimitMS)
                {
                    AStar_AddToSortedList(OPEN, eval);
                    // After the give-up break, Found is null, so the path loop adds nothing and
                    // the result is an empty list.
                    break;
                }

                // Only the four orthogonal neighbours are tried, so paths never move diagonally.
                Found = AStar_ExpandTo(OPEN, CLOSED, eval, eval.X, eval.Y - 1, toCell.X, toCell.Y);
                if (Found != null) break;
                Found = AStar_ExpandTo(OPEN, CLOSED, eval, eval.X, eval.Y + 1, toCell.X, toCell.Y);
                if (Found != null) break;
                Found = AStar_ExpandTo(OPEN, CLOSED, eval, eval.X - 1, eval.Y, toCell.X, toCell.Y);
                if (Found != null) break;
                Found = AStar_ExpandTo(OPEN, CLOSED, eval, eval.X + 1, eval.Y, toCell.X, toCell.Y);
                if (Found != null) break;
            } while (Found == null);

            // Create the path

            while (Found != null)
            {
                Answer.Add(new Point(Found.X, Found.Y));
                Found = Found.PreviousStep;
            }

            // The chain is followed from the goal back to the start, so the list is reversed to
            // run start to goal, with both endpoints included.
            Answer.Reverse();

            return Answer;
        }

        // Add to binary tree for performance. We need to get the best path very quickly sometimes.
        void AStar_AddToSortedList(SortedList<int, CSearchStep> List, CSearchStep SearchStep)
        {
            // Add throws if the key is already present, so callers must check both lists first, as
            // the expand step does.
            List.Add(AStar_SearchStepKey(SearchStep), SearchStep);
        }

        // Remove from binary tree.
        void AStar_RemoveFromSortedList(SortedList<int, CSearchStep> List, CSearchStep SearchStep)
        {
            List.Remove(AStar_SearchStepKey(SearchStep));
        }

        // Create unique key.
        int AStar_SearchStepKey(CSearchStep SearchStep)
        {
            // Keys are row-major cell indices, unique per cell, so each list holds at most one
            // step per cell. On a 20-wide map, cell (3, 2) gets key 43.
            return SearchStep.Y * Width + SearchStep.X;
        }

        CSearchStep AStar_ExpandTo(SortedList<int, CSearchStep> OPEN, SortedList<int, CSearchStep> CLOSED, CSearchStep Expanding, int TryX, int TryY, int ToX, int ToY)
        {
            // A neighbour is accepted only if it lies inside the map and its passability is above
            // zero.
            if (InBounds(TryX, TryY) && CellPassableToMe(TryX, TryY) > 0f)
            {
                // Create step

                CSearchStep NextStep = new CSearchStep(TryX, TryY, Expanding);

                // Check if it's not expanded before, and if it's not in OPEN

                if (!CLOSED.ContainsKey(AStar_SearchStepKey(NextStep)) &
                    !OPEN.ContainsKey(AStar_SearchStepKey(NextStep)))
                {
                    // Add for future investigation

                    AStar_AddToSortedList(OPEN, NextStep);

                    // Arrived destination?

                    if (TryX == ToX & TryY == ToY)
                        return NextStep;
                }
            }

            // Didn't found
            return null;
        }

        // Not currently used
        bool AStar_CheckCornerPassable(int CX, int CY)
        {
            return InBounds(CX, CY) && CellPassableToMe(CX, CY) > 0f;
        }

        // Overridable so that cell-based modifiers can be taken into account.
        protected virtual float CellPassableToMe(int CX, int CY)
        {
            // Returns 1 for a passable cell and 0 otherwise; any value above zero counts as
            // walkable.
            if (myCells[CX, CY].Passable)
                return 1.0f;

            return 0f;
        }

        // Used to store steps in a tree-based pathfinding algorithm. 
        internal class CSearchStep
        {
            // Store request parameters
            public int X;
            public int Y;

            // Where we are coming from
            public CSearchStep PreviousStep;

            public CSearchStep(int StoreX, int StoreY, CSearchStep StorePrevious)
            {
                X = StoreX;
                Y = StoreY;
                PreviousStep = StorePrevious;
            }

            public bool IsEqual(ref CSearchStep Another)
            {
                return this.X == Another.X & this.Y == Another.Y;
            }

            public float GetCost(int toX, int toY)
            {
                // Depth is recomputed by walking the whole chain each time, so cost grows linearly
                // with path length.
                return GetDepth() + Vector2.Distance(new Vector2(X, Y), new Vector2(toX, toY));
            }

            public float GetDepth()
            {
                float answer = 0;

                CSearchStep CurrentPos = this;

                while (CurrentPos != null && CurrentPos.PreviousStep != null)
                {
                    // A move that changes both X and Y counts as about the square root of two,
                    // 1.41; orthogonal moves count as 1.
                    if (CurrentPos.X != CurrentPos.PreviousStep.X & CurrentPos.Y != CurrentPos.PreviousStep.Y)
                        answer += 1.41f;
                    else
                        answer += 1f;

                    CurrentPos = CurrentPos.PreviousStep;
                }

                return answer;
            }
        }
    }
}
