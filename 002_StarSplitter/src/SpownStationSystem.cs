/*
 * Builds a station of up to 14 sections, laid 50 units apart along z, when Ini runs. Each section
 * can hold an object on up to four sides: down, left, right and up. GenerateSections first plans
 * every section, asking bd for objects and spending the inherited width as one shared budget. It
 * then instantiates the planned prefabs, rotated about z by one random base turn plus an angle for
 * each side. Section.GenIs picks which sides a section may fill, starting each section from the
 * sides the one before it opened. Spawned parts get their WidthCompensator settings from the
 * chosen object and this component's tic range, and their GameDamager children are registered with
 * TargetCursor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using StarSplitter;

public class SpownStationSystem : WidthCompensator
{
    /// <summary>
    /// Source of spawn objects. GetSpownObj is asked with the remaining width budget, a rising
    /// chance boost and the section index, and a null answer ends planning.
    /// </summary>
    public SpownObjectsBD bd;
    /// <summary>
    /// Stretched along local z to the number of sections built, once planning is done.
    /// </summary>
    public GameObject triggerZone;
    /// <summary>
    /// Upper bound on sections. With four slots each, 14 sections match the 56 returned by
    /// GetNumberSpowns.
    /// </summary>
    const int MaxLenght = 14;
    public override void Ini()
    {
        // Planning and spawning both happen in this call, so width, startTicZ and endTicZ must
        // already hold their values before Ini is called.
        GenerateSections();
    }


    int GetNumberSpowns()
    {
        // The last of the 14 × 4 slots has count 55, so its boost is (55 + 1) / 56 = 1.
        return 56;
    }

    /// <summary>
    /// Each section may hold down, left, right and up objects. count advances after every slot,
    /// even one not picked, so chanceBoost rises from 1/56 toward 56/56 over 14 sections of 4 slots each.
    /// </summary>
    void GenerateSections()
    {
        List<Section> sections = new List<Section>();
        int numberSpowns = GetNumberSpowns();
        int count = 0;
        // Each pass plans one section. A null from GetSpownObj breaks out of the loop and drops
        // the section being built and every later one. Width stays reduced by any object already
        // taken for the dropped section.
        for (int lenght = 0; lenght < MaxLenght; lenght++)
        {
            bd.tic = true;
            Section section = new Section();
            // The first section may open any side. Later sections start from the sides the
            // previous section opened.
            if (lenght != 0)
            section.GenIs(sections[lenght - 1]);
            else
            section.GenIs();
            if (section.isDown)
            {
                // Example: the down slot of the third section (lenght 2) has count 8, giving (8 +
                // 1) / 56 ≈ 0.16.
                float chanceBoost = (count + 1f) / numberSpowns;
                SpownObjectsBD.SpownObject spownObj = bd.GetSpownObj(width, chanceBoost, lenght);
                if (spownObj == null)
                break;
                section.down = spownObj;
                // width is the remaining budget. Every pick subtracts its own width, and width is
                // only given back when an AlonePerTic object evicts earlier picks.
                width -= spownObj.width;
            }
            count++;
            if (section.isLeft)
            {
                // An AlonePerTic object in down claims the whole section, so every remaining side
                // is skipped.
                if (section.down == null || section.down.placing != SpownObjectsBD.SpownObject.Placing.AlonePerTic)
                {
                    float chanceBoost = (count + 1f) / numberSpowns;
                    SpownObjectsBD.SpownObject spownObj = bd.GetSpownObj(width, chanceBoost, lenght);
                    if (spownObj == null)
                    break;
                    width -= spownObj.width;
                    // An AlonePerTic pick moves into down and gives back whatever down held. Left
                    // is still empty at this point, so nothing else needs to be returned.
                    if (spownObj.placing == SpownObjectsBD.SpownObject.Placing.AlonePerTic)
                    {
                        if (section.down != null)
                        {
                            width += section.down.width;
                        }
                        section.down = spownObj;
                    }
                    else
                    section.left = spownObj;
                }
            }
            count++;
            if (section.isRight)
            {
                if (section.down == null || section.down.placing != SpownObjectsBD.SpownObject.Placing.AlonePerTic)
                {
                    float chanceBoost = (count + 1f) / numberSpowns;
                    SpownObjectsBD.SpownObject spownObj = bd.GetSpownObj(width, chanceBoost, lenght);
                    if (spownObj == null)
                    break;
                    width -= spownObj.width;
                    // Here the pick also evicts a planned left object, and both evicted widths go
                    // back into the budget.
                    if (spownObj.placing == SpownObjectsBD.SpownObject.Placing.AlonePerTic)
                    {
                        if (section.down != null)
                        {
                            width += section.down.width;
                        }
                        section.down = spownObj;
                        if (section.left != null)
                        {
                            width += section.left.width;
                            section.left = null;
                        }
                    } else section.right = spownObj;
                }
            }
            count++;
            if (section.isUp)
            {
                if (section.down == null || section.down.placing != SpownObjectsBD.SpownObject.Placing.AlonePerTic)
                {
                    float chanceBoost = (count + 1f) / numberSpowns;
                    SpownObjectsBD.SpownObject spownObj = bd.GetSpownObj(width, chanceBoost, lenght);
                    if (spownObj == null)
                    break;
                    width -= spownObj.width;
                    // The up slot can evict down, left and right at once. Example: width 10 with
                    // down 2, left 3 and right 1 leaves 4. An AlonePerTic of 3 leaves 1, and the
                    // refunds bring it back to 7.
                    if (spownObj.placing == SpownObjectsBD.SpownObject.Placing.AlonePerTic)
                    {
                        if (section.down != null)
                        {
                            width += section.down.width;
                        }
                        section.down = spownObj;
                        if (section.left != null)
                        {
                            width += section.left.width;
                            section.left = null;
                        }
                        if (section.right != null)
                        {
                            width += section.right.width;
                            section.right = null;
                        }
                    } else section.up = spownObj;
                }
            }
            count++;
            // Only sections that got through all four slots reach the list.
            sections.Add(section);
        }

        // One random quarter turn, 0 to 3 because the int upper bound is exclusive, is shared by
        // every part so the whole station turns together.
        int baseTurn = UnityEngine.Random.Range(0, 4);
        if (sections.Count == 0)
        {
            // Destroy is deferred to the end of the frame, so the code below still runs, with zero
            // sections.
            Destroy(gameObject);
        }
        // Trigger length along local z equals the section count, one unit per section.
        triggerZone.transform.localScale = new Vector3(1f, 1f, sections.Count);
        for (int lenght = 0; lenght < sections.Count; lenght++)
        {
            Section section = sections[lenght];
            // Sections sit 50 units apart along world z, starting at this object's position.
            Vector3 position = new Vector3(transform.position.x, transform.position.y, transform.position.z + lenght * 50);
            if (section.down != null)
            {
                int extraAngle = 0;
                // Only an AlonePerTic part in down gets an extra random 0, 90 or 180 degrees on
                // top of the base turn.
                if (section.down.placing == SpownObjectsBD.SpownObject.Placing.AlonePerTic)
                {
                    extraAngle = UnityEngine.Random.Range(0, 3) * 90;
                }

                // Down parts use the base turn angle, plus any AlonePerTic extra.
                GameObject part = Instantiate(section.down.prefab, position, Quaternion.Euler(0f, 0f, baseTurn * 90 + extraAngle)) as GameObject;
                if (part != null)
                {
                    WidthCompensator compensator = part.GetComponent<WidthCompensator>();
                    if (compensator != null)
                    {
                        // The part's compensator gets the chosen object's width limits and this
                        // station's tic range before its own Ini runs.
                        compensator.width = section.down.width;
                        compensator.minWidth = section.down.minWidth;
                        compensator.maxWidth = section.down.maxWidth;
                        compensator.startTicZ = startTicZ;
                        compensator.endTicZ = endTicZ;
                        compensator.Ini();
                    }
                    GameDamager[] damagers = part.GetComponentsInChildren<GameDamager>();
                    foreach (GameDamager d in damagers)
                    {
                        // Every GameDamager under the part, nested ones included, is added to the
                        // shared enemy list.
                        TargetCursor.potentialEnemys.Add(new TargetCursor.PotentialEnemy(d));
                    }
                }
            }
            if (section.left != null)
            {
                // Left rolls -90, right +90 and up +180 from the base turn. With baseTurn 1, that
                // puts left at 0, right at 180 and up at 270 degrees.
                GameObject part = Instantiate(section.left.prefab, position, Quaternion.Euler(0f, 0f, baseTurn * 90 + -90)) as GameObject;
                if (part != null)
                {
                    WidthCompensator compensator = part.GetComponent<WidthCompensator>();
                    if (compensator != null)
                    {
                        compensator.width = section.left.width;
                        compensator.minWidth = section.left.minWidth;
                        compensator.maxWidth = section.left.maxWidth;
                        compensator.startTicZ = startTicZ;
                        compensator.endTicZ = endTicZ;
                        compensator.Ini();
                    }
                    GameDamager[] damagers = part.GetComponentsInChildren<GameDamager>();
                    foreach (GameDamager d in damagers)
                    {
                        TargetCursor.potentialEnemys.Add(new TargetCursor.PotentialEnemy(d));
                    }
                }
            }
            if (section.right != null)
            {

                GameObject part = Instantiate(section.right.prefab, position, Quaternion.Euler(0f, 0f, baseTurn * 90 + 90)) as GameObject;
                if (part != null)
                {
                    WidthCompensator compensator = part.GetComponent<WidthCompensator>();
                    if (compensator != null)
                    {
                        compensator.width = section.right.width;
                        compensator.minWidth = section.right.minWidth;
                        compensator.maxWidth = section.right.maxWidth;
                        compensator.startTicZ = startTicZ;
                        compensator.endTicZ = endTicZ;
                        compensator.Ini();
                    }
                    GameDamager[] damagers = part.GetComponentsInChildren<GameDamager>();
                    foreach (GameDamager d in damagers)
                    {
                        TargetCursor.potentialEnemys.Add(new TargetCursor.PotentialEnemy(d));
                    }
                }
            }
            if (section.up != null)
            {

                GameObject part = Instantiate(section.up.prefab, position, Quaternion.Euler(0f, 0f, baseTurn * 90 + 180)) as GameObject;
                if (part != null)
                {
                    WidthCompensator compensator = part.GetComponent<WidthCompensator>();
                    if (compensator != null)
                    {
                        compensator.width = section.up.width;
                        compensator.minWidth = section.up.minWidth;
                        compensator.maxWidth = section.up.maxWidth;
                        compensator.startTicZ = startTicZ;
                        compensator.endTicZ = endTicZ;
                        compensator.Ini();
                    }
                    GameDamager[] damagers = part.GetComponentsInChildren<GameDamager>();
                    foreach (GameDamager d in damagers)
                    {
                        TargetCursor.potentialEnemys.Add(new TargetCursor.PotentialEnemy(d));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plan for one section: which sides may hold objects and which object each side holds. An
    /// AlonePerTic object is always stored in down, with the other sides left empty.
    /// </summary>
    public class Section
    {
        public bool isDown;
        public bool isUp;
        public bool isRight;
        public bool isLeft;


        public SpownObjectsBD.SpownObject down;
        public SpownObjectsBD.SpownObject up;
        public SpownObjectsBD.SpownObject left;
        public SpownObjectsBD.SpownObject right;
        /// <summary>
        /// Starting case with every side allowed, used for the first section.
        /// </summary>
        public void GenIs()
        {
            GenIs(new bool[] { true, true, true, true });
        }

        /// <summary>
        /// Both l and the result use the order down, left, right, up, and l must have four entries.
        /// Each allowed side opens on a 50% roll. Closed sides at right angles to an open side then
        /// get a second roll, which can open a side that l disallowed. Example: with l allowing
        /// down and left, the first roll opens down alone. Valid then marks left and right, so
        /// right may open.
        /// </summary>
        public void GenIs(bool[] l)
        {
            bool[] open = Cloning(l);
            for (int i = 0; i < 4; i++)
            {
                if (open[i])
                {
                    open[i] = UnityEngine.Random.Range(0f, 1f) > 0.5f;
                }
            }
            // Valid is taken from the first-pass result and is not refreshed, so sides opened in
            // the second pass make no further sides valid.
            bool[] valid = Valid(open);
            for (int i = 0; i < 4; i++)
            {
                if (open[i])
                {
                    continue;
                }
                if (valid[i])
                {
                    open[i] = UnityEngine.Random.Range(0f, 1f) > 0.5f;
                }
            }
            // If every side came out closed, exactly one side that l allows is forced open.
            if (!open.Any(b => b))
            {
                // Picks uniformly among l's true sides. For sections built by GenerateSections,
                // the first allows all four sides and each opens at least one, so l always has a
                // true entry.
                int skip = UnityEngine.Random.Range(0, l.Count(b => b));
                for (int i = 0; i < 4; i++)
                {
                    if (!l[i])
                    {
                        continue;
                    }
                    if (skip == 0)
                    {
                        open[i] = true;
                        break;
                    }
                    skip--;
                }
            }
            // Uses the same index order that GenIs(Section) uses to rebuild the array for the next
            // section.
            isDown = open[0];
            isLeft = open[1];
            isRight = open[2];
            isUp = open[3];
        }

        public void GenIs(Section last)
        {
            GenIs(new bool[] { last.isDown, last.isLeft, last.isRight, last.isUp });
        }

        /// <summary>
        /// Copies into a new four-entry array so the caller's l is left unchanged. An l longer than
        /// four would make CopyTo throw.
        /// </summary>
        static bool[] Cloning(bool[] l)
        {
            bool[] x = new bool[4];
            l.CopyTo(x, 0);
            return x;
        }

        /// <summary>
        /// Returns the open flags plus every side at right angles to an open side. Down or up open
        /// marks left and right; left or right open marks down and up.
        /// </summary>
        static bool[] Valid(bool[] l)
        {
            bool[] x = new bool[4];
            l.CopyTo(x, 0);
            if (l[0] || l[3])
            {
                x[1] = true;
                x[2] = true;
            }
            if (l[1] || l[2])
            {
                x[0] = true;
                x[3] = true;
            }
            return x;
        }
    }
}
