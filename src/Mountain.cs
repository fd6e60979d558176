/*
 * Builds the whole ground procedurally in Awake. For each hole entry it lays random surface steps
 * until a random distance is covered, then carves a fixed-shape cup with a pusher and a flag.
 * Every surface point is fed to an EdgeCollider2D, and each one is paired with a point at y = -10
 * to form a filled mesh strip. The step ranges for each hole come from MountainLevel sets picked
 * by game mode: a fixed table of 14 for BESTRUN, 36 for FIRSTMISTAKE, and m_MeditativeModeHoles
 * random sets for MEDITATIVE. Collisions pass the first contact point and the relative velocity on
 * to Sand.Hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mountain : MonoBehaviour
{
    /// <summary>
    /// Prefab spawned at the bottom centre of each cup, with z set to 10.
    /// </summary>
    public GameObject holePusher;
    /// <summary>
    /// Prefab spawned on the far rim of each cup.
    /// </summary>
    public GameObject flag;

    public Sand sand;

    /// <summary>
    /// Number of holes generated in MEDITATIVE mode, each given a random difficulty set.
    /// </summary>
    public int m_MeditativeModeHoles = 200;

    /// <summary>
    /// One array per hole. Each tile picks one element uniformly, so repeated entries weight the
    /// draw: in { ML_0, ML_0, ML_1 }, ML_0 drives two thirds of the steps.
    /// </summary>
    private MountainLevel[][] holes;
    private MountainLevel tmpLevel;

    private float tmpX;
    private float tmpY;

    /// <summary>
    /// Surface points in order, used for the collider. The mesh list holds two vertices per column,
    /// a surface point and then its base at y = -10, and the triangle list indexes into it.
    /// </summary>
    private List<Vector2> newVertices = new List<Vector2>();
    private List<Vector3> newMeshVertices = new List<Vector3>();
    private List<int> newTriangles = new List<int>();

    private float holeDist;
    /// <summary>
    /// Cursor at the end of the surface built so far, in the object's local space, starting at the
    /// origin.
    /// </summary>
    private Vector3 offset = Vector3.zero;
    private Vector3 prevOffset = Vector3.zero;
    /// <summary>
    /// The first column has no earlier column to join, so it gets no triangles.
    /// </summary>
    private bool isFirst = true;

    /// <summary>
    /// True when the last step came from a level with zero X range, which is a purely vertical
    /// step. It is used to forbid two such steps in a row.
    /// </summary>
    private bool previousVertical;

    private void OnCollisionEnter2D(Collision2D col)
    {
        sand.Hit(col.contacts[0].point,col.relativeVelocity);
    }

    // Use this for initialization
    private void Awake()
    {
        // Must come first, because the loop's length and every tile's choices read holes.
        GenerateHolesPool();

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        EdgeCollider2D edgeCollide = GetComponent<EdgeCollider2D>();

        // X where the previous cup ended; the gap to the next cup is measured from here.
        float _previousOffsetPos = 0;

        for (int i = 0; i < holes.Length; i++)
        {
            // distance
            holeDist = Random.Range(10f, 12.5f);
            while (offset.x - _previousOffsetPos < holeDist)
            {
                AddTile(i);
            }
            // hole
            MakeHole();

            _previousOffsetPos = offset.x;
        }

        // Geometry is handed over only once it is complete. Clearing the mesh first means old
        // triangles never index vertices that are being replaced.
        edgeCollide.points = newVertices.ToArray();
        mesh.Clear();
        mesh.vertices = newMeshVertices.ToArray();
        mesh.triangles = newTriangles.ToArray();
        mesh.Optimize();
        mesh.RecalculateNormals();
    }

    private void GenerateHolesPool()
    {
        // Arguments are (minX, maxX, minY, maxY). ML_0 is flat ground advancing 0.5 to 3, and ML_3
        // is the steepest. ML_4 does not advance in x, so it is a pure drop of 1 or rise of 0.5.
        MountainLevel ML_0 = new MountainLevel(0.5f, 3f, 0f, 0f);
        MountainLevel ML_1 = new MountainLevel(0.5f, 3f, -0.3f, 0.3f);
        MountainLevel ML_2 = new MountainLevel(0.5f, 3f, -1f, 1f);
        MountainLevel ML_3 = new MountainLevel(0.2f, 2f, -2f, 2f);
        MountainLevel ML_4 = new MountainLevel(0f, 0f, -1f, 0.5f);


        // The mode is read from SceneController's static field, which is set before this scene
        // loads.
        switch ( SceneController.s_CurrentMode )
        {
            case GameScenario.GameMode.BESTRUN:
                // 14 hole entries. GameScenario ends a BESTRUN after m_BestRunStageAmount catches,
                // 12 by default.
                holes = new MountainLevel[][]
                        {
                    //0
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //1
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //2
                    new MountainLevel[]{ ML_0,ML_1,ML_1 },
                    //3
                    new MountainLevel[]{ ML_0,ML_1,ML_1,ML_2 },
                    //4
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //5
                    new MountainLevel[]{ ML_0,ML_1,ML_2 },
                    //6
                    new MountainLevel[]{ ML_0,ML_1,ML_2,ML_2 },
                    //7
                    new MountainLevel[]{ ML_0,ML_1,ML_1,ML_2,ML_3 },
                    //8
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //9
                    new MountainLevel[]{ ML_1,ML_1,ML_2 },
                    //10
                    new MountainLevel[]{ ML_1,ML_1,ML_2,ML_3 },
                    //11
                    new MountainLevel[]{ ML_1,ML_2,ML_2,ML_3,ML_4 },
                    //12
                    new MountainLevel[]{ ML_1,ML_1,ML_2,ML_3,ML_3,ML_4 },
                    //13
                    new MountainLevel[]{ ML_2,ML_3,ML_4 }
                };
                break;

            case GameScenario.GameMode.FIRSTMISTAKE:
                // 36 hole entries, with harder sets scattered between easy ones.
                holes = new MountainLevel[][]
                        {
                    //0
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //1
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //2
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //3
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //4
                    new MountainLevel[]{ ML_0,ML_1,ML_1 },
                    //5
                    new MountainLevel[]{ ML_0,ML_1,ML_1 },
                    //6
                    new MountainLevel[]{ ML_0,ML_1,ML_1 },
                    //7
                    new MountainLevel[]{ ML_0,ML_1,ML_1,ML_2 },
                    //8
                    new MountainLevel[]{ ML_0,ML_1,ML_1,ML_2 },
                    //9
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //10
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //11
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //12
                    new MountainLevel[]{ ML_0,ML_1,ML_2 },
                    //13
                    new MountainLevel[]{ ML_0,ML_1,ML_2 },
                    //14
                    new MountainLevel[]{ ML_0,ML_1,ML_2 },
                    //15
                    new MountainLevel[]{ ML_0,ML_1,ML_2,ML_2 },
                    //16
                    new MountainLevel[]{ ML_0,ML_1,ML_2,ML_2 },
                    //17
                    new MountainLevel[]{ ML_0,ML_1,ML_1,ML_2,ML_3 },
                    //18
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //19
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //20
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //21
                    new MountainLevel[]{ ML_1,ML_1,ML_2 },
                    //22
                    new MountainLevel[]{ ML_1,ML_1,ML_2 },
                    //23
                    new MountainLevel[]{ ML_1,ML_1,ML_2 },
                    //24
                    new MountainLevel[]{ ML_1,ML_1,ML_2,ML_3 },
                    //25
                    new MountainLevel[]{ ML_1,ML_1,ML_2,ML_3 },
                    //26
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //27
                    new MountainLevel[]{ ML_1,ML_2,ML_2,ML_3,ML_4 },
                    //28
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //29
                    new MountainLevel[]{ ML_1,ML_1,ML_2,ML_3,ML_3,ML_4 },
                    //30
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //31
                    new MountainLevel[]{ ML_0,ML_1,ML_2,ML_2 },
                    //32
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //33
                    new MountainLevel[]{ ML_0,ML_0,ML_1 },
                    //34
                    new MountainLevel[]{ ML_1,ML_1,ML_2,ML_3 },
                    //35
                    new MountainLevel[]{ ML_2,ML_3,ML_4 }
                };
                break;

            case GameScenario.GameMode.MEDITATIVE:
                holes = new MountainLevel[ m_MeditativeModeHoles ][];

                for ( int c = 0; c < m_MeditativeModeHoles; c++)
                {
                    // An integer from 0 to 99. The thresholds give the five sets chances of 40%,
                    // 20%, 15%, 15% and 10%; for example, a roll of 72 picks the third set.
                    int difficulty = Random.Range(0, 100);

                    if (difficulty < 40)
                    {
                        holes[c] = new MountainLevel[]{ ML_0,ML_0,ML_1 };
                    }
                    else if (difficulty < 60)
                    {
                        holes[c] = new MountainLevel[]{ ML_0,ML_1,ML_1 };
                    }
                    else if (difficulty < 75)
                    {
                        holes[c] = new MountainLevel[]{ ML_0,ML_1,ML_1,ML_2 };
                    }
                    else if (difficulty < 90)
                    {
                        holes[c] = new MountainLevel[]{ ML_1,ML_1,ML_2,ML_3 };
                    }
                    else
                    {
                        holes[c] = new MountainLevel[]{ ML_1,ML_1,ML_2,ML_3,ML_3,ML_4 };
                    }
                }
                break;
        }
    }


    /// <summary>
    /// Writes a column at the cursor (a surface point plus its base), joins it to the previous
    /// column with two triangles, then moves the cursor by one random step from this hole's set.
    /// </summary>
    private void AddTile(int holeID)
    {
        newVertices.Add(offset);
        newMeshVertices.Add(offset);
        prevOffset = offset;
        prevOffset.y = -10;
        newMeshVertices.Add(prevOffset);
        if (!isFirst)
        {
            // After the two adds, Count-4 and Count-3 are the previous top and bottom, and Count-2
            // and Count-1 are the current ones. With 4 vertices this gives triangles (0,2,1) and
            // (2,3,1).
            newTriangles.Add(newMeshVertices.Count - 4);
            newTriangles.Add(newMeshVertices.Count - 2);
            newTriangles.Add(newMeshVertices.Count - 3);

            newTriangles.Add(newMeshVertices.Count - 2);
            newTriangles.Add(newMeshVertices.Count - 1);
            newTriangles.Add(newMeshVertices.Count - 3);
        }
        isFirst = false;
        // Redraws while a vertical level would follow a vertical step. Every set holds a
        // non-vertical level, so the redraw loop ends.
        do
        {
            tmpLevel = holes[holeID][Random.Range(0, holes[holeID].Length)];
        } while (previousVertical == true && tmpLevel.minX == 0 && tmpLevel.maxX == 0);
        if (tmpLevel.minX == 0 && tmpLevel.maxX == 0)
        {
            previousVertical = true;
        }
        else
        {
            previousVertical = false;
        }
        //new position
        offset.x += Random.Range(tmpLevel.minX, tmpLevel.maxX);
        // X is still 0 only before the cursor has ever advanced, and only then is the rise drawn
        // from the full range. After that the rise is exactly minY or maxY with even odds, which
        // for ML_0 is always 0.
        if (offset.x == 0)
        {
            tmpY = Random.Range(tmpLevel.minY, tmpLevel.maxY);
        }
        else
        {
            tmpY = (Random.value > 0.5f) ? tmpLevel.minY : tmpLevel.maxY;
        }
        // Keeps y inside the open band from -3 to 3 by applying the step reversed when it would
        // leave. For example, y = 2.5 with a step of 1 gives 3.5, so y becomes 1.5; y = -2.5 with
        // a step of -1 becomes -1.5.
        if (offset.y + tmpY < 3f)
        {
            if (offset.y + tmpY > -3)
            {
                offset.y += tmpY;
            }
            else
            {
                offset.y -= tmpY;
            }
        }
        else
        {
            offset.y -= tmpY;
        }
    }

    /// <summary>
    /// Emits six columns that shape a cup: over 0.1, down 0.4, down 0.06 to the centre, up 0.06, up
    /// 0.4, over 0.1. The cup is 0.56 wide and 0.46 deep, and the surface returns to its old
    /// height. Triangles are always added, because at least one AddTile runs before every hole. The
    /// final cursor position becomes the next AddTile's first column.
    /// </summary>
    private void MakeHole()
    {
        for (int k = 0; k < 6; k++)
        {
            newVertices.Add(offset);
            newMeshVertices.Add(offset);
            prevOffset = offset;
            prevOffset.y = -10;
            newMeshVertices.Add(prevOffset);
            newTriangles.Add(newMeshVertices.Count - 4);
            newTriangles.Add(newMeshVertices.Count - 2);
            newTriangles.Add(newMeshVertices.Count - 3);

            newTriangles.Add(newMeshVertices.Count - 2);
            newTriangles.Add(newMeshVertices.Count - 1);
            newTriangles.Add(newMeshVertices.Count - 3);

            switch (k)
            {
                case 0:
                    offset.x += 0.1f;
                    offset.y = offset.y;
                    break;
                case 1:
                    offset.x = offset.x;
                    offset.y += -0.4f;
                    break;
                case 2:
                    offset.x += 0.18f;
                    offset.y += -0.06f;
                    // The pusher sits at the lowest point of the cup.
                    Vector3 pusherPos = offset;
                    pusherPos.z = 10;
                    Instantiate(holePusher, pusherPos, Quaternion.identity);
                    break;
                case 3:
                    offset.x += 0.18f;
                    offset.y += 0.06f;
                    break;
                case 4:
                    offset.x = offset.x;
                    offset.y += 0.4f;
                    break;
                case 5:
                    offset.x += 0.1f;
                    offset.y = offset.y;
                    // The flag stands on the rim just past the cup, at the height the ground had
                    // before the cup.
                    Instantiate(flag, offset, Quaternion.identity);
                    break;
            }
        }
    }

    /// <summary>
    /// One step range. X is the forward advance, drawn uniformly between minX and maxX. Y holds the
    /// two rise values AddTile chooses between.
    /// </summary>
    public class MountainLevel
    {
        public float minX, maxX;
        public float minY, maxY;

        public MountainLevel(float minimalX, float maximumX, float minimumY, float maximumY)
        {
            minX = minimalX;
            maxX = maximumX;
            minY = minimumY;
            maxY = maximumY;
        }

    }

}
