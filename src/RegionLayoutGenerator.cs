using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This Class is necessary for generating room layouts, because there are so many 
/// </summary>
public class RegionLayoutGenerator : MapEnum
{
    /// <summary>
    /// This is the chance, out of 7, that a room will spawn.
    /// </summary>
    public int branchFrequency = 1;

    /// <summary>
    /// Controls the max and min of the number of empty rooms we can have in a region board.
    /// </summary>
    public Vector2 emptyRoomRange;

    /// <summary>
    /// One character per room in index order, built by GenerateRoomByNumber and read back by the
    /// path checks.
    /// </summary>
    private string regionRoomsCode = string.Empty;

    /// <summary>
    /// In the future, when Tower of Uncertainty is a bigger prospect, we'll use 0-24, 0-8 for t2, 196-200 for t3, etc.
    /// 
    /// Currently because we only have one level, this is a constant.
    /// </summary>
    private int roomTotal = 25;

    /// <summary>
    /// This is a list populated in the DecideBlankRooms so that we know where our holes are while we're generating.
    /// </summary>
    private List<int> blankRooms = new List<int>();

    /// <summary>
    /// This list is populated when we generate our Room Layout so that we know where to spawn random items.
    /// </summary>
    private List<int> availableRooms = new List<int>();

    private List<int> deadEndRooms = new List<int>();
    private List<int> tracedRooms = new List<int>();

    public RoomDataStorage roomData;

    private List<List<int>> islandChains = new List<List<int>>();

    private bool generationFinished = false;


    /// <summary>
    /// Blank rooms have to be chosen first, because room generation checks them to avoid doors into
    /// holes.
    /// </summary>
    public void StartGeneration()
    {
        DecideBlankRooms();
        GenerateRegionRooms();
    }

    #region Assistive Functions
    public void DecideBlankRooms()
    {
        //To Explain the below; we're determining the number of blank spaces we're going to create, and based on that result we're deciding the blank spaces.
        {
            // Random.Range with ints excludes the upper bound, so the count is from x up to y
            // minus one.
            int emptyRoomCheck = Random.Range(Mathf.FloorToInt(emptyRoomRange.x), Mathf.FloorToInt(emptyRoomRange.y));

            for (int i = 0; i < emptyRoomCheck; i++)
            {
                // The upper bound excludes 24 as well, so the last room is never picked as blank.
                int possibleBlankRoom = Random.Range(0, roomTotal - 1);

                // Repeats and room 12 are dropped, so fewer blanks than the rolled count can
                // result. Blanking both 13 and 17 would leave room 12 without a door.
                if(!blankRooms.Contains(possibleBlankRoom) && possibleBlankRoom != 12 && !(possibleBlankRoom == 13 && blankRooms.Contains(17)) && !(possibleBlankRoom == 17 && blankRooms.Contains(13))) //Color Rooms cannot be blank, and will mess with some parts of the logic below if they are, so we want this to happen.
                {
                    blankRooms.Add(possibleBlankRoom);
                }
            }
        }

        if (blankRooms.Contains(12))
        {
            Debug.Log("Blank rooms contains 12!!!"); //Just a catch if I'm dumb, which I usually am.
        }
    }

    /// <summary>
    /// This function heavily uses our defined layout variables to create a board of rooms.
    /// </summary>
    private void GenerateRegionRooms()
    {
        for (int i = 0; i < roomTotal; i++) //Room total in the future will have to grab the previous floor + this floor + the next floor
        {
            // Rooms are built in index order so each one can read the south and east doors already
            // chosen by the room above and the room to its left.
            regionRoomsCode += GenerateRoomByNumber(i);
        }

        //Now let's populate the list of rooms we've traced to make sure every room is leading somewhere.
        for (int i = 0; i < roomTotal; i++)
        {
            // Tracing goes in index order too, since each room joins the cluster of its north or
            // west neighbour, which must already be traced.
            TraceRoom(i);
        }

        // Clusters are sorted smallest first before being passed on.
        islandChains.Sort(delegate(List<int> a, List<int> b) { return a.Count.CompareTo(b.Count); });

        roomData.PassRoomCode(regionRoomsCode, deadEndRooms, islandChains, availableRooms, blankRooms);
    }





    /// <summary>
    /// Picks doors for room x on a 5 by 5 board, where x - 5 is above and x - 1 to the left, and
    /// returns one letter naming that combination of doors.
    /// </summary>
    private string GenerateRoomByNumber(int x)
    {
        bool northConnect = false;
        bool eastConnect = false;
        bool westConnect = false;
        bool southConnect = false;

        if (!blankRooms.Contains(x)) //We'll have to skip all the empty rooms because we don't need to mess with them.
        {
            // North and west doors are not rolled; they only mirror doors already given by the
            // neighbours.
            if (x >= 5)
            {
                if (CheckForSouthPath((x - 5)))
                {
                    northConnect = true;
                }
            }

            if (x % 5 != 0)
            {
                if (CheckForEastPath((x - 1)))
                {
                    westConnect = true;
                }
            }

            // Rolls from 0 to 2 + branchFrequency; with branchFrequency 1 that is 0 to 3, so half
            // the rolls give both doors when nothing leads in.
            int branchCheck = Random.Range(0, 3 + branchFrequency);

            // A room with no way in always gets at least one way out, so it is never left
            // isolated.
            if (!northConnect && !westConnect)
            {
                if (branchCheck == 0)
                {
                    eastConnect = true;
                }
                else if (branchCheck == 1)
                {
                    southConnect = true;
                }
                else
                {
                    eastConnect = true;
                    southConnect = true;
                }
            }
            else
            {
                if (branchCheck == 0)
                {
                    // A room already reached may get no new doors, which can make it a dead end.
                    eastConnect = false;
                    southConnect = false;
                }
                else if (branchCheck == 1)
                {
                    southConnect = true;
                }
                else
                {
                    eastConnect = true;
                }
            }

            //Let's make sure that we're not generating connections to blank rooms.

            if ((x - 4) % 5 == 0 || blankRooms.Contains(x + 1))
            {
                eastConnect = false;
                if (!(x >= 20 || blankRooms.Contains(x + 5)))
                {
                    southConnect = true;
                }
            }

            if (x >= 20 || blankRooms.Contains(x + 5))
            {
                southConnect = false;
                if (!((x - 4) % 5 == 0 || blankRooms.Contains(x + 1)))
                {
                    eastConnect = true;
                }
            }
        }



        // Every room with at least one door goes into availableRooms; rooms with exactly one door
        // also go into deadEndRooms.
        if (northConnect)
        {
            if (westConnect)
            {
                if (southConnect)
                {
                    if (eastConnect)
                    {
                        availableRooms.Add(x);
                        return "a";
                    }
                    else
                    {
                        availableRooms.Add(x);
                        return "b";
                    }
                }
                else
                {
                    if (eastConnect)
                    {
                        availableRooms.Add(x);
                        return "c";
                    }
                    else
                    {
                        availableRooms.Add(x);
                        return "f";
                    }
                }
            }
            else
            {
                if (southConnect)
                {
                    if (eastConnect)
                    {
                        availableRooms.Add(x);
                        return "d";
                    }
                    else
                    {
                        availableRooms.Add(x);
                        return "g";
                    }
                }
                else
                {
                    if (eastConnect)
                    {
                        availableRooms.Add(x);
                        return "h";
                    }
                    else
                    {
                        availableRooms.Add(x);
                        deadEndRooms.Add(x);
                        return "l";
                    }
                }
            }
        }
        else
        {
            if (westConnect)
            {
                if (southConnect)
                {
                    if (eastConnect)
                    {
                        availableRooms.Add(x);
                        return "e";
                    }
                    else
                    {
                        availableRooms.Add(x);
                        return "i";
                    }
                }
                else
                {
                    if (eastConnect)
                    {
                        availableRooms.Add(x);
                        return "j";
                    }
                    else
                    {
                        deadEndRooms.Add(x);
                        availableRooms.Add(x);
                        return "m";
                    }
                }
            }
            else
            {
                if (southConnect)
                {
                    if (eastConnect)
                    {
                        availableRooms.Add(x);
                        return "k";
                    }
                    else
                    {
                        deadEndRooms.Add(x);
                        availableRooms.Add(x);
                        return "n";
                    }
                }
                else
                {
                    if (eastConnect)
                    {
                        deadEndRooms.Add(x);
                        availableRooms.Add(x);
                        return "o";
                    }
                    else
                    {
                        // Only a room with no doors gets this letter, which the empty room check
                        // looks for.
                        return "q";
                    }
                }
            }
        }
    }


    //Assistive Functions

    /// <summary>
    /// To assist in, well, checking for south path.
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    private bool CheckForSouthPath(int r)
    {
        string tempConnect = regionRoomsCode[r].ToString();

        // Letters whose room has a south door; these must match the branches of
        // GenerateRoomByNumber.
        if (tempConnect == "a" || tempConnect == "b" || tempConnect == "d" || tempConnect == "e" || tempConnect == "g" || tempConnect == "i" || tempConnect == "k" || tempConnect == "n")
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// To assist in, well, checking for east path.
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    private bool CheckForEastPath(int r)
    {
        string tempConnect = regionRoomsCode[r].ToString();

        // Letters whose room has an east door.
        if (tempConnect == "a" || tempConnect == "c" || tempConnect == "d" || tempConnect == "e" || tempConnect == "h" || tempConnect == "j" || tempConnect == "k" || tempConnect == "o")
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// To assist in, well, checking for north path.
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    private bool CheckForNorthPath(int r)
    {
        string tempConnect = regionRoomsCode[r].ToString();

        // Letters whose room has a north door.
        if (tempConnect == "a" || tempConnect == "b" || tempConnect == "c" || tempConnect == "d" || tempConnect == "f" || tempConnect == "g" || tempConnect == "h" || tempConnect == "l")
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// To assist in, well, checking for west path.
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    private bool CheckForWestPath(int r)
    {
        string tempConnect = regionRoomsCode[r].ToString();

        // Letters whose room has a west door.
        if (tempConnect == "a" || tempConnect == "b" || tempConnect == "c" || tempConnect == "f" || tempConnect == "e" || tempConnect == "i" || tempConnect == "j" || tempConnect == "m")
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// To assist in, well, checking for empty room.
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    private bool CheckForEmptyRoom(int r)
    {
        string tempConnect = regionRoomsCode[r].ToString();

        if (tempConnect == "q")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// To assist in, well, checking for dead ends. You know what, as I'm writing these comments I'm realizing most of these functions are completely unneeded in our current scenario.
    /// Oh well. May be useful in the future and definately saves speed for now.
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    private bool CheckForDeadEnd(int r)
    {
        string tempConnect = regionRoomsCode[r].ToString();

        // Letters with exactly one door.
        if (tempConnect == "l" || tempConnect == "m" || tempConnect == "n" || tempConnect == "o")
        {
            return true;
        }
        else
        {
            return false;
        }

    }



    /// <summary>
    /// Places room r into a cluster of connected rooms: it joins its north or west neighbour's
    /// cluster, merges the two when it links both, or starts a new one. Returns true when it joined
    /// an existing cluster.
    /// </summary>
    private bool TraceRoom(int r)
    {
        //First, skip empty rooms.
        if (CheckForEmptyRoom(r))
        {
            return false;
        }


        tracedRooms.Add(r);
        
        //Next, join the path connections to the cluster of the north or west neighbour.
        if (r >= 5 && CheckForNorthPath(r)) //Check if there's north path, and that we're not on the top row.
        {
            // A room linked both north and west can join two clusters that were separate until
            // now.
            if (CheckForWestPath(r)) //If there's a northpath, and a westpath, we may need to link two islands together.
            {
                List<int> tempIslandChainNorthSide = null;
                List<int> tempIslandChainWestSide = null;

                for (int i = 0; i < islandChains.Count; i++)
                {
                    if (islandChains[i].Contains(r-1)) //Since we're trying to find the previously generated index of the chain var
                    {

                        tempIslandChainWestSide = islandChains[i];
                        break;
                    }
                }

                for (int i = 0; i < islandChains.Count; i++)
                {
                    if (islandChains[i].Contains(r - 5)) //Since we're trying to find the previously generated index of the chain var
                    {

                        tempIslandChainNorthSide = islandChains[i];
                        break;
                    }
                }

                if (tempIslandChainWestSide != null && tempIslandChainNorthSide != null) //This should never be null later on, but at first, it likely will be.
                {
                    if (tempIslandChainWestSide != tempIslandChainNorthSide)
                    {
                        // The north cluster is merged into the west one and removed, so each room
                        // is kept in only one cluster.
                        tempIslandChainWestSide.AddRange(tempIslandChainNorthSide);
                        tempIslandChainWestSide.Add(r);
                        islandChains.Remove(tempIslandChainNorthSide);

                        return true;
                    }
                    else //Since they're the same list, just add it and move on!
                    {
                        tempIslandChainWestSide.Add(r);
                        return true;
                    }
                }
                else
                {
                    Debug.Log("These chains shouldn't be null, somebody fucked up.");
                }
            }
            else
            {
                // Only a north door here: join the cluster of the room above.
                foreach (var chain in islandChains) //Indicating that, yeah, it's stemmed off of the north or south part of a previously generated tree.
                {
                    if (chain.Contains(r - 5))
                    {
                        chain.Add(r);
                        return true;
                    }
                }
            }
        }
        else
        {
            if (CheckForWestPath(r)) //If there's no northpath, next, we check for west path.
            {
                foreach (var chain in islandChains)
                {
                    if (chain.Contains(r - 1))
                    {
                        chain.Add(r);
                        return true;
                    }
                }
            }
        }

        //Else? (If no west path and no north path)
        islandChains.Add(new List<int>() { r });
        return false;
    }
    #endregion
}
