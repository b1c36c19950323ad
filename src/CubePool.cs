/*
 * Builds and animates a cubic block of CustomCube objects for one orbital level. Create parses the
 * shell counts, then atomic_orbital lays out a (2L)^3 grid (one cube at level 0) and precomputes
 * per-channel tables that give chosen cube faces numbered positions, which marquee cycles through.
 * Each B table is an R table reflected by Mirror and renumbered by _switch; both read SumStep and
 * MaxStep, so those are set first. Each Draw call recolors the shell cubes through marquee. Every
 * drawMax calls Step advances, which moves the lit head along each sequence and, for grids,
 * refreshes the charge text. The remaining public methods move, reflect, rotate, relevel or
 * destroy all cubes together.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The pool keeps the cubes it instantiates in the cubes list, and every movement method changes
/// each cube's transform one by one rather than the pool's own transform.
/// </summary>
public class CubePool : MonoBehaviour
{
    /// <summary>
    /// Read-only view of _id, which Create sets and which becomes the prefix of each cube name
    /// built afterwards.
    /// </summary>
    public string ID { get { return _id; } }

    // Each pool stores a group of M_P cubes and manages their lifecycle.
    private List<CustomCube> cubes;
    // Style
    private string _id = "1.H";
    /// <summary>
    /// Names of the pool's cubes in the form id_index; every cube creation adds its name here, and
    /// Destroy clears it together with the list, so after a build it holds one name per cube in
    /// cubes.
    /// </summary>
    public HashSet<string> cubeIDs;
    /// <summary>
    /// Template cloned for every cube; it must carry a CustomCube component because that component
    /// is fetched right after Instantiate and used without a null check.
    /// </summary>
    public GameObject objectPrefab;

    // Stop tag
    private int _stope = 0;
    /// <summary>
    /// Manual pause flag written through STOP; unlike _stope it does not stop Draw from painting,
    /// it only keeps Step from advancing.
    /// </summary>
    private bool _stop = false;
    /// <summary>
    /// True while either flag holds; Draw consults it only to decide whether Step advances. The
    /// setter writes _stop alone, so assigning false cannot release a pool whose _stope is 1 or 2.
    /// </summary>
    public bool STOP { get { return _stope > 0 || _stop; } set { _stop = value; } }

    // Integer values of each parameter
    private int _levelnumber = 1;
    /// <summary>
    /// Level as stored by atomic_orbital, or forced to 0 by FirstElectron; ChangeLevel adds its
    /// relative argument to this value and rebuilds.
    /// </summary>
    public int levelnumber { get { return this._levelnumber; } }
    /// <summary>
    /// Number of G-channel ring tables; atomic_orbital overwrites it with 0 when it moves a p, d or
    /// f pool down one orbital type.
    /// </summary>
    private int _g = 1;
    /// <summary>
    /// Number of R/B table pairs; each pair is one table in checkersR and its mirrored copy at the
    /// same index in checkersB.
    /// </summary>
    private int _rb = 1;
    /// <summary>
    /// Sum of all shell counts parsed by Create, recomputed from 0 on each successful parse.
    /// </summary>
    private int _atomicnumber = 1;
    // Mapping to configuration strings
    private string _configurationstring = "1";
    /// <summary>
    /// One entry per comma-separated shell count in the configuration string. getFaceCharge reads
    /// entries 0 to levelnumber-2, and counts an inner level past the last entry as holding no
    /// electrons.
    /// </summary>
    private int[] confArray = new int[1] { 1 };
    // Mapping to atomic orbit
    private char _atomicorbitaltype = 's';
    // "P"^"M"
    // Face charge and projection charge
    private string _face_charge;
    /// <summary>
    /// Text built by getFaceCharge: one line per face slot with the raw head count and one with the
    /// per-cube average. It stays null until the first Step boundary of a multi-cube pool.
    /// </summary>
    public string face_charge { get { return _face_charge; } }
    /// <summary>
    /// Projection text from getFaceCharge; set to empty when the level is 1 or below.
    /// </summary>
    private string _projection_charge;

    //k ^ (l - 1) 
    private int SumStep, MaxStep;

    // coordinate system
    private int[][,,] checkersR;
    /// <summary>
    /// G-channel tables, one per G pattern; checkersR uses the same layout. Each entry is int[3,
    /// cubeCount, 6]: three variants, each cube in grid order, and six face slots holding a 1-based
    /// sequence position, with 0 meaning the face takes no part.
    /// </summary>
    private int[][,,] checkersG;
    /// <summary>
    /// B-channel tables, each the Mirror of the checkersR entry with the same index; both arrays
    /// are allocated together with length _rb.
    /// </summary>
    private int[][,,] checkersB;

    /// <summary>
    /// Draw calls since the last Step advance; reset to 0 as soon as it reaches drawMax.
    /// </summary>
    private int drawCount;
    /// <summary>
    /// Draw calls per Step advance: 640 for the single-cube s level 0 case, otherwise 640 / 2^level
    /// truncated, for example 320 at level 1 and 5 at level 7.
    /// </summary>
    private int drawMax;

    /// <summary>
    /// Animation phase added to every sequence position in marquee. It grows by one per drawMax
    /// Draw calls unless STOP holds, and neither Create nor ChangeLevel resets it.
    /// </summary>
    private int Step;

    /// <summary>
    /// Entry point for building or rebuilding the pool. It parses the shell counts into confArray,
    /// stores the color counts and orbital type, then hands the level and position to
    /// atomic_orbital. The stope flag freezes the pool after its first Draw. Existing cubes are
    /// destroyed only on the s level 0 path, so a caller with a built pool calls Destroy first, as
    /// ChangeLevel does.
    /// </summary>
    public void Create(string ID, string configurationstring, int g, int rb,
        char atomicorbitaltype, int levelnumber, Vector3 position, bool stope = false)
    {
        // Freeze state read by Draw and STOP. A value of 2, set for the blank type ' ', makes Draw
        // do nothing. A value of 1 draws one frame and then switches to 2. A value of 0 animates
        // normally.
        _stope = atomicorbitaltype == ' ' ? 2 : (stope ? 1 : 0);
        _id = ID;
        _configurationstring = configurationstring;
        // A null or empty string throws before confArray or the color fields change, but after
        // _stope, _id and _configurationstring have already been updated.
        if (!String.IsNullOrEmpty(configurationstring))
        {
            // The separator is comma plus space, so "2, 8, 1" yields three counts, while "2,8,1"
            // stays one token and makes int.Parse throw a FormatException.
            string[] cs = configurationstring.Split(", ");
            int l = cs.Length;
            confArray = new int[l];
            _atomicnumber = 0;
            for (int i = 0; i < l; ++i)
            {
                // Each token must parse as an int. The running total becomes _atomicnumber; for
                // example "2, 8" gives confArray {2, 8} and a sum of 10.
                confArray[i] = int.Parse(cs[i]);
                _atomicnumber += confArray[i];
            }
        }
        else
        {
            throw new Exception("No Configuration");
        }
        _g = g;
        _rb = rb;
        _atomicorbitaltype = atomicorbitaltype;
        // The bool result is discarded, so a negative level for ' ' or s returns without touching
        // the cube list or the tables, and Create gives no sign of it.
        atomic_orbital(levelnumber, position);
    }

    /// <summary>
    /// There are variations in this method, and this part can be used for further research:
    /// ·First of all, the creation of each electron cloud is realized by group M_P,
    ///     and this part can be rewritten and the cubes can be individually instantiated.Now changes how each electron cloud is displayed,
    ///     especially the electron cloud where each electron changes.
    /// ·Secondly, the addition and subtraction of color value and the correctness of color işik-shadow coloring,
    ///     which is a mathematical model of the way of physical addition and subtraction, and seeks to be realized by mathematical formulas
    ///     at the physical law level.
    /// ·Third, charge value, you can see,  Each Confugure the Charge value calculation method, different charges can be studied.
    /// </summary>
    private bool atomic_orbital(int levelnumber, Vector3 position)
    {
        // The first pass only validates the level or moves the orbital type down one step. It runs
        // once per call, so each call lowers the type by at most one step before the grid and
        // tables are built.
        switch (_atomicorbitaltype)
        {
            // 原子实准备
            case ' ':
                if (levelnumber < 0)
                {
                    return false;
                }
                break;
            // s轨道最大排布8个2电子（符合8电子稳定结构），更越则退出
            case 's':
                if (levelnumber < 0)
                {
                    return false;
                }
                // Level 0 s pools take a separate single-cube path. drawMax is fixed at 640 and
                // FirstElectron builds the cube and its tables, so the grid code below never runs
                // for them.
                if (levelnumber == 0)
                {
                    drawMax = 640;
                    return FirstElectron(position);
                }
                break;
            // p轨道最大排布3个2电子，越级自动跳转s轨道
            case 'p':
                // p needs level 2 or more. Below that, the pool is rebuilt as s with no G table
                // and one R/B pair, and only the second switch below sees the new type.
                if (levelnumber < 2)
                {
                    _g = 0;
                    _rb = 1;
                    _atomicorbitaltype = 's';
                }
                break;
            // d轨道最大排布6个2电子，越级自动跳转p轨道
            case 'd':
                // d below level 3 becomes p with four R/B pairs and no G tables, which makes the p
                // branch fill all four p sequences into R and B.
                if (levelnumber < 3)
                {
                    _g = 0;
                    _rb = 4;
                    _atomicorbitaltype = 'p';
                }
                break;
            // f轨道最大排布10个2电子，越级自动跳转d轨道
            case 'f':
                // f below level 4 becomes d with nine R/B pairs and no G tables, so all nine d
                // sequence starts go into R and B.
                if (levelnumber < 4)
                {
                    _g = 0;
                    _rb = 9;
                    _atomicorbitaltype = 'd';
                }
                break;
        }
        // 对象池最大取和1/2f^3讨论
        _levelnumber = levelnumber;
        // Higher levels advance Step more often: level 2 gives 640 / 4 = 160 Draw calls per step.
        // The cast truncates the double result toward zero.
        drawMax = (int)(640 / Math.Pow(2, _levelnumber));
        cubes = new List<CustomCube>();
        cubeIDs = new HashSet<string>();
        // Cubes of the blank type ' ' are created with size 5 and all others with size 1; the
        // single level 0 cube in the else branch gets twice that.
        int cubeSize = _atomicorbitaltype == ' ' ? 5 : 1;
        // Create a thing x^3-1的普适二维三维空间
        // Create a plane (x-1)^2
        if (_levelnumber > 0)
        {
            // Grid coordinates run from 0.5 - L up to but not including 0.5 + L, giving 2L
            // half-integer values per axis centred on 0. For L = 2 these are -1.5, -0.5, 0.5 and
            // 1.5, so 64 cubes in all.
            float boundary2 = 0.5f - _levelnumber;
            float boundary1 = 0.5f + _levelnumber;
            // x is the outer loop and z the inner one, so cube index = ix * (2L)^2 + iy * 2L + iz.
            // Every table builder, Mirror and Draw's index decoding depend on this order.
            for (float x = boundary2; x < boundary1; ++x)
            {
                for (float y = boundary2; y < boundary1; ++y)
                {
                    for (float z = boundary2; z < boundary1; ++z)
                    {
                        AddCubeToPool(position, x, y, z, cubeSize);
                    }
                }
            }
        }
        // Create a point 1
        else
        {
            // Reached at level 0 only when FirstElectron was not used. For example, the blank type
            // ' ' at level 0 gets one cube of size 10 here.
            AddCubeToPool(position, 0, 0, 0, cubeSize * 2);
        }
        // level
        int levelCount = _levelnumber * 2;
        // The second pass builds the tables for the type as it stands after the first pass. Each
        // branch sets SumStep and MaxStep before creating any table, because Mirror reads them
        // through _switch while the B tables are built.
        switch (_atomicorbitaltype)
        {
            // attomic
            case ' ':
                // The blank type only shows rims and gets no tables; Draw returns at once for it
                // because Create set _stope to 2.
                foreach (CustomCube newCube in cubes)
                {
                    newCube.ShowRim();
                }
                break;
            // s
            case 's':
                // For s, FirstElectron0 places six segments of L positions, so MaxStep is 6L and
                // SumStep is 6L + 2; at L = 1 these are 6 and 8.
                SumStep = 2 + 6 * _levelnumber;
                MaxStep = 6 * _levelnumber;
                // Electron color G
                // First initialization
                if (_g > 0)
                {
                    checkersG = new int[_g][,,];
                    // Only a single G table is filled for s. With _g above 1 the array is
                    // allocated, but its entries stay null.
                    if (_g == 1)
                    {
                        checkersG[0] = FirstElectron0(levelCount);
                    }
                }
                // Electron color R B
                // First initialization
                if (_rb > 0)
                {
                    checkersR = new int[_rb][,,];
                    checkersB = new int[_rb][,,];
                    // Likewise, R and its mirror B are filled only when _rb is exactly 1.
                    if (_rb == 1)
                    {
                        checkersR[0] = FirstElectron0(levelCount);
                        checkersB[0] = Mirror(checkersR[0]);
                    }
                }
                break;
            // p
            case 'p':
                // For p, FirstElectron1 to FourthElectron1 each number 4 * side = 8L face
                // positions, so MaxStep is 8L and SumStep is 8L + 3; at L = 2 these are 16 and 19.
                SumStep = 3 + 8 * _levelnumber;
                MaxStep = 8 * _levelnumber;
                // Electron color G
                // First initialization
                if (_g > 0)
                {
                    checkersG = new int[_g][,,];
                    // G slot k (0-based) receives the (k+1)th p builder. Slots past 3 have no case
                    // and stay null.
                    for (int i = 0; i < _g; ++i)
                    {
                        switch (i)
                        {
                            case 3:
                                checkersG[3] = FourthElectron1(levelCount); break;
                            case 2:
                                checkersG[2] = ThirdElectron1(levelCount); break;
                            case 1:
                                checkersG[1] = SecondElectron1(levelCount); break;
                            case 0:
                                checkersG[0] = FirstElectron1(levelCount); break;
                        }
                    }
                }
                // Electron color R B
                // First initialization
                if (_rb > 0)
                {
                    checkersR = new int[_rb][,,];
                    checkersB = new int[_rb][,,];
                    bool stop = false;
                    // R/B take the sequences that follow the G ones. The loop counts down from _g
                    // + _rb, stores builder i in slot i - 1 - _g, and stops once slot 0 is
                    // written. For example, _g = 1 and _rb = 2 put the third builder in slot 1 and
                    // the second in slot 0; with _g = 0 the case 1 branch fills slot 0.
                    for (int i = _g + _rb; i > 0 && !stop; --i)
                    {
                        switch (i)
                        {
                            case 4:
                                checkersR[3 - _g] = FourthElectron1(levelCount);
                                checkersB[3 - _g] = Mirror(checkersR[3 - _g]);
                                if (_g == 3)
                                {
                                    stop = true;
                                }
                                break;
                            case 3:
                                checkersR[2 - _g] = ThirdElectron1(levelCount);
                                checkersB[2 - _g] = Mirror(checkersR[2 - _g]);
                                if (_g == 2)
                                {
                                    stop = true;
                                }
                                break;
                            case 2:
                                checkersR[1 - _g] = SecondElectron1(levelCount);
                                checkersB[1 - _g] = Mirror(checkersR[1 - _g]);
                                if (_g == 1)
                                {
                                    stop = true;
                                }
                                break;
                            case 1:
                                checkersR[0] = FirstElectron1(levelCount);
                                checkersB[0] = Mirror(checkersR[0]);
                                break;
                        }
                    }
                }
                break;
            // d
            case 'd':
                // d uses a fixed 6-wide layout in FirstElectron2, so SumStep is 27 and MaxStep is
                // 24 whatever the level.
                SumStep = 3 + 8 * 3;
                MaxStep = 8 * 3;
                // Electron color G
                // First initialization
                if (_g > 0)
                {
                    checkersG = new int[_g][,,];
                    // G slot k uses argument 0, 3, 6, 1, 4, 7, 2, 5, 8 for k = 0 to 8. Since
                    // FirstElectron2 starts numbering at 2u + 1, slots 0, 1 and 2 start at
                    // positions 1, 7 and 13.
                    for (int i = 0; i < _g; ++i)
                    {
                        switch (i)
                        {
                            case 8:
                                checkersG[8] = FirstElectron2(8); break;
                            case 7:
                                checkersG[7] = FirstElectron2(5); break;
                            case 6:
                                checkersG[6] = FirstElectron2(2); break;
                            case 5:
                                checkersG[5] = FirstElectron2(7); break;
                            case 4:
                                checkersG[4] = FirstElectron2(4); break;
                            case 3:
                                checkersG[3] = FirstElectron2(1); break;
                            case 2:
                                checkersG[2] = FirstElectron2(6); break;
                            case 1:
                                checkersG[1] = FirstElectron2(3); break;
                            case 0:
                                checkersG[0] = FirstElectron2(0); break;
                        }
                    }
                }
                // Electron color R B
                // First initialization
                if (_rb > 0)
                {
                    checkersR = new int[_rb][,,];
                    checkersB = new int[_rb][,,];
                    bool stop = false;
                    // Same countdown as the p branch: slot i - 1 - _g receives the argument G
                    // would use for its i-th slot, so R/B continue where the G slots stop, and the
                    // loop ends after slot 0.
                    for (int i = _g + _rb; i > 0 && !stop; --i)
                    {
                        switch (i)
                        {
                            case 9:
                                checkersR[8 - _g] = FirstElectron2(8);
                                checkersB[8 - _g] = Mirror(checkersR[8 - _g]);
                                if (_g == 8)
                                {
                                    stop = true;
                                }
                                break;
                            case 8:
                                checkersR[7 - _g] = FirstElectron2(5);
                                checkersB[7 - _g] = Mirror(checkersR[7 - _g]);
                                if (_g == 7)
                                {
                                    stop = true;
                                }
                                break;
                            case 7:
                                checkersR[6 - _g] = FirstElectron2(2);
                                checkersB[6 - _g] = Mirror(checkersR[6 - _g]);
                                if (_g == 6)
                                {
                                    stop = true;
                                }
                                break;
                            case 6:
                                checkersR[5 - _g] = FirstElectron2(7);
                                checkersB[5 - _g] = Mirror(checkersR[5 - _g]);
                                if (_g == 5)
                                {
                                    stop = true;
                                }
                                break;
                            case 5:
                                checkersR[4 - _g] = FirstElectron2(4);
                                checkersB[4 - _g] = Mirror(checkersR[4 - _g]);
                                if (_g == 4)
                                {
                                    stop = true;
                                }
                                break;
                            case 4:
                                checkersR[3 - _g] = FirstElectron2(1);
                                checkersB[3 - _g] = Mirror(checkersR[3 - _g]);
                                if (_g == 3)
                                {
                                    stop = true;
                                }
                                break;
                            case 3:
                                checkersR[2 - _g] = FirstElectron2(6);
                                checkersB[2 - _g] = Mirror(checkersR[2 - _g]);
                                if (_g == 2)
                                {
                                    stop = true;
                                }
                                break;
                            case 2:
                                checkersR[1 - _g] = FirstElectron2(3);
                                checkersB[1 - _g] = Mirror(checkersR[1 - _g]);
                                if (_g == 1)
                                {
                                    stop = true;
                                }
                                break;
                            case 1:
                                checkersR[0] = FirstElectron2(0);
                                checkersB[0] = Mirror(checkersR[0]);
                                break;
                        }
                    }
                }
                break;
            // f
            case 'f':
                // f uses FirstElectron3 sequences of 4 * side = 8L positions, so MaxStep is 8L and
                // SumStep is 8L + 3; at L = 4 these are 32 and 35.
                SumStep = 3 + 8 * _levelnumber;
                MaxStep = 8 * _levelnumber;
                // Electron color G
                // First initialization
                if (_g > 0)
                {
                    checkersG = new int[_g][,,];
                    // This loop is 1-based: G slot i - 1 gets argument 0, 4, 8, 12, 2, 6, 10, 14,
                    // 1, 5, 9, 13, 3, 7, 11, 15 for i = 1 to 16. At side 8, FirstElectron3 starts
                    // at 2u + 1, so the first four slots start at 1, 9, 17 and 25.
                    for (int i = 1; i <= _g; ++i)
                    {
                        switch (i)
                        {
                            case 16:
                                checkersG[15] = FirstElectron3(15, levelCount); break;
                            case 15:
                                checkersG[14] = FirstElectron3(11, levelCount); break;
                            case 14:
                                checkersG[13] = FirstElectron3(7, levelCount); break;
                            case 13:
                                checkersG[12] = FirstElectron3(3, levelCount); break;
                            case 12:
                                checkersG[11] = FirstElectron3(13, levelCount); break;
                            case 11:
                                checkersG[10] = FirstElectron3(9, levelCount); break;
                            case 10:
                                checkersG[9] = FirstElectron3(5, levelCount); break;
                            case 9:
                                checkersG[8] = FirstElectron3(1, levelCount); break;
                            case 8:
                                checkersG[7] = FirstElectron3(14, levelCount); break;
                            case 7:
                                checkersG[6] = FirstElectron3(10, levelCount); break;
                            case 6:
                                checkersG[5] = FirstElectron3(6, levelCount); break;
                            case 5:
                                checkersG[4] = FirstElectron3(2, levelCount); break;
                            case 4:
                                checkersG[3] = FirstElectron3(12, levelCount); break;
                            case 3:
                                checkersG[2] = FirstElectron3(8, levelCount); break;
                            case 2:
                                checkersG[1] = FirstElectron3(4, levelCount); break;
                            case 1:
                                checkersG[0] = FirstElectron3(0, levelCount); break;
                        }
                    }
                }
                // Electron color R B
                // First initialization
                if (_rb > 0)
                {
                    checkersR = new int[_rb][,,];
                    checkersB = new int[_rb][,,];
                    bool stop = false;
                    // Same countdown as p and d: case i fills slot i - 1 - _g with the argument G
                    // would use for its i-th slot, and stops after slot 0 is written.
                    for (int i = _g + _rb; i > 0 && !stop; --i)
                    {
                        switch (i)
                        {
                            case 16:
                                checkersR[15 - _g] = FirstElectron3(15, levelCount);
                                checkersB[15 - _g] = Mirror(checkersR[15 - _g]);
                                if (_g == 15)
                                {
                                    stop = true;
                                }
                                break;
                            case 15:
                                checkersR[14 - _g] = FirstElectron3(11, levelCount);
                                checkersB[14 - _g] = Mirror(checkersR[14 - _g]);
                                if (_g == 14)
                                {
                                    stop = true;
                                }
                                break;
                            case 14:
                                checkersR[13 - _g] = FirstElectron3(7, levelCount);
                                checkersB[13 - _g] = Mirror(checkersR[13 - _g]);
                                if (_g == 13)
                                {
                                    stop = true;
                                }
                                break;
                            case 13:
                                checkersR[12 - _g] = FirstElectron3(3, levelCount);
                                checkersB[12 - _g] = Mirror(checkersR[12 - _g]);
                                if (_g == 12)
                                {
                                    stop = true;
                                }
                                break;
                            case 12:
                                checkersR[11 - _g] = FirstElectron3(13, levelCount);
                                checkersB[11 - _g] = Mirror(checkersR[11 - _g]);
                                if (_g == 11)
                                {
                                    stop = true;
                                }
                                break;
                            case 11:
                                checkersR[10 - _g] = FirstElectron3(9, levelCount);
                                checkersB[10 - _g] = Mirror(checkersR[10 - _g]);
                                if (_g == 10)
                                {
                                    stop = true;
                                }
                                break;
                            case 10:
                                checkersR[9 - _g] = FirstElectron3(5, levelCount);
                                checkersB[9 - _g] = Mirror(checkersR[9 - _g]);
                                if (_g == 9)
                                {
                                    stop = true;
                                }
                                break;
                            case 9:
                                checkersR[8 - _g] = FirstElectron3(1, levelCount);
                                checkersB[8 - _g] = Mirror(checkersR[8 - _g]);
                                if (_g == 8)
                                {
                                    stop = true;
                                }
                                break;
                            case 8:
                                checkersR[7 - _g] = FirstElectron3(14, levelCount);
                                checkersB[7 - _g] = Mirror(checkersR[7 - _g]);
                                if (_g == 7)
                                {
                                    stop = true;
                                }
                                break;
                            case 7:
                                checkersR[6 - _g] = FirstElectron3(10, levelCount);
                                checkersB[6 - _g] = Mirror(checkersR[6 - _g]);
                                if (_g == 6)
                                {
                                    stop = true;
                                }
                                break;
                            case 6:
                                checkersR[5 - _g] = FirstElectron3(6, levelCount);
                                checkersB[5 - _g] = Mirror(checkersR[5 - _g]);
                                if (_g == 5)
                                {
                                    stop = true;
                                }
                                break;
                            case 5:
                                checkersR[4 - _g] = FirstElectron3(2, levelCount);
                                checkersB[4 - _g] = Mirror(checkersR[4 - _g]);
                                if (_g == 4)
                                {
                                    stop = true;
                                }
                                break;
                            case 4:
                                checkersR[3 - _g] = FirstElectron3(12, levelCount);
                                checkersB[3 - _g] = Mirror(checkersR[3 - _g]);
                                if (_g == 3)
                                {
                                    stop = true;
                                }
                                break;
                            case 3:
                                checkersR[2 - _g] = FirstElectron3(8, levelCount);
                                checkersB[2 - _g] = Mirror(checkersR[2 - _g]);
                                if (_g == 2)
                                {
                                    stop = true;
                                }
                                break;
                            case 2:
                                checkersR[1 - _g] = FirstElectron3(4, levelCount);
                                checkersB[1 - _g] = Mirror(checkersR[1 - _g]);
                                if (_g == 1)
                                {
                                    stop = true;
                                }
                                break;
                            case 1:
                                checkersR[0] = FirstElectron3(0, levelCount);
                                checkersB[0] = Mirror(checkersR[0]);
                                break;
                        }
                    }
                }
                break;
        }
        // Reaching here means the grid and the tables for the resulting type are built. Only the
        // negative-level checks and the s level 0 path return earlier.
        return true;
    }

    /// <summary>
    /// Instantiates one cube from objectPrefab and registers it. The name index is the list count
    /// before the add, so names run id_0, id_1 and so on in grid order and match list positions.
    /// The cube receives its grid offsets and the pool position before CustomCube.Create builds it
    /// at the given size.
    /// </summary>
    private void AddCubeToPool(Vector3 position, float x, float y, float z, int cubeSize)
    {
        GameObject cube = Instantiate(objectPrefab);
        cube.SetActive(true);
        var customCube = cube.GetComponent<CustomCube>();
        customCube.name = string.Format("{0}_{1}", _id, cubes.Count);
        customCube.x = x; customCube.y = y; customCube.z = z;
        customCube.position = position; customCube.Create(cubeSize);
        cubes.Add(customCube); cubeIDs.Add(customCube.name);
    }

    /// <summary>
    /// Single-cube s build for level 0. Unlike the grid path, it first destroys any cubes still in
    /// the list, then makes one size-1 cube at offset zero and the one-cube tables. SumStep and
    /// MaxStep are set before FirstElectron0 and Mirror run, because _switch reads them.
    /// </summary>
    private bool FirstElectron(Vector3 position)
    {
        _levelnumber = 0;
        // Destroy All cube
        if (cubes != null && cubes.Count > 0)
        {
            // Object.Destroy takes effect at the end of the frame, so the old objects linger until
            // then although the list is replaced immediately.
            foreach (CustomCube oldCube in cubes)
            {
                Destroy(oldCube.gameObject);
            }
        }
        // Re-create cube
        cubes = new List<CustomCube>();
        cubeIDs = new HashSet<string>();
        // Same steps as AddCubeToPool, with the index fixed at 0 and size 1.
        GameObject cube0 = Instantiate(objectPrefab);
        cube0.SetActive(true);
        var customCube0 = cube0.GetComponent<CustomCube>();
        customCube0.name = _id + "_0";
        customCube0.x = 0; customCube0.y = 0; customCube0.z = 0;
        customCube0.position = position; customCube0.Create(1);
        cubes.Add(customCube0); cubeIDs.Add(customCube0.name);
        SumStep = 2 + 6;
        MaxStep = 6;
        // Electron color G
        // First initialization
        if (_g > 0)
        {
            checkersG = new int[_g][,,];
            if (_g == 1)
            {
                // With one cube, FirstElectron0 uses its fixed six-face layout, so the argument 1
                // is not read there.
                checkersG[0] = FirstElectron0(1);
            }
        }
        // Electron color R B
        // First initialization
        if (_rb > 0)
        {
            checkersR = new int[_rb][,,];
            checkersB = new int[_rb][,,];
            if (_rb == 1)
            {
                checkersR[0] = FirstElectron0(1);
                checkersB[0] = Mirror(checkersR[0]);
            }
        }
        return true;
    }

    /// <summary>
    /// Builds an s table for the current cube list. With one cube, each of the three variants
    /// numbers all six faces 1 to 6 in a fixed order. Otherwise each variant places six segments of
    /// L cubes, stepping diagonally through the grid, numbered 1..L, L+1..2L and so on up to 6L,
    /// which equals MaxStep for s. sideLength must be 2L, because the index formulas combine it
    /// with the field _levelnumber.
    /// </summary>
    private int[,,] FirstElectron0(int sideLength)
    {
        int count = cubes.Count;
        // Layout shared by every table: [variant 0..2, cube index, face slot 0..5]. Unset entries
        // stay 0, which Draw and _switch treat as no position.
        var array = new int[3, count, 6];
        // Single particle
        if (count == 1)
        {
            for (int i = 0; i < 3; ++i)
            {
                switch (i)
                {
                    case 0:
                        // Check0
                        array[i, 0, 1] = 1;// front1
                        array[i, 0, 2] = 2;// up1
                        array[i, 0, 4] = 3;// right1
                        array[i, 0, 3] = 4;// left1
                        array[i, 0, 0] = 5;// down1
                        array[i, 0, 5] = 6;// back1
                        break;
                    case 1:
                        // Check1
                        array[i, 0, 2] = 1;// front1
                        array[i, 0, 5] = 2;// up1
                        array[i, 0, 3] = 3;// right1
                        array[i, 0, 0] = 4;// left1
                        array[i, 0, 4] = 5;// down1
                        array[i, 0, 1] = 6;// back1
                        break;
                    case 2:
                        // Check2
                        array[i, 0, 5] = 1;// front1
                        array[i, 0, 1] = 2;// up1
                        array[i, 0, 0] = 3;// right1
                        array[i, 0, 4] = 4;// left1
                        array[i, 0, 3] = 5;// down1
                        array[i, 0, 2] = 6;// back1
                        break;
                }
            }
        }
        // the other situation
        else
        {
            // level2 is the number of cubes in one x layer, side * side; adding it to an index
            // moves one step in x, adding side moves one step in y.
            int level2 = sideLength * sideLength;
            for (int checker = 0; checker < 3; ++checker)
            {
                switch (checker)
                {
                    case 0:
                        // Check0
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            // At L = 1 (side 2, count 8), the six segments of variant 0 land on
                            // cubes 7, 5, 1, 0, 2 and 6, with values 1 to 6 on face slots 1, 2, 4,
                            // 3, 0 and 5.
                            array[checker, count - 1 - (_levelnumber - 1) - (sideLength - 1) * i, 1 //front1
                                ] = 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, count - level2 + sideLength - 1 + sideLength * (_levelnumber - 1) - (level2 + sideLength) * i, 2 //top1
                                ] = _levelnumber + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, sideLength - 1 + level2 * (_levelnumber - 1) - (level2 + 1) * i, 4 //right1
                                ] = _levelnumber * 2 + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, _levelnumber - 1 + (sideLength - 1) * i, 3 //left1
                                ] = _levelnumber * 3 + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, level2 - sideLength - sideLength * (_levelnumber - 1) + (level2 + sideLength) * i, 0 //down1
                                ] = _levelnumber * 4 + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, count - sideLength - level2 * (_levelnumber - 1) + (level2 + 1) * i, 5 //back1
                                ] = _levelnumber * 5 + 1 + i;
                        }
                        break;
                    case 1:
                        // Check1
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            // The front, top, right and other labels name the segment and its
                            // value range, not the face slot: variant 1 puts its first segment on
                            // slot 2 and variant 2 on slot 5.
                            array[checker, count - 1 - sideLength * (_levelnumber - 1) - (level2 - sideLength) * i, 2 //front1
                                ] = 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, level2 - 1 + level2 * (_levelnumber - 1) - (level2 + 1) * i, 5 //top1
                                ] = _levelnumber + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, level2 - sideLength + (_levelnumber - 1) - (sideLength + 1) * i, 3 //right1
                                ] = _levelnumber * 2 + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, sideLength * (_levelnumber - 1) + (level2 - sideLength) * i, 0 //left1
                                ] = _levelnumber * 3 + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, count - level2 - level2 * (_levelnumber - 1) + (level2 + 1) * i, 4 //down1
                                ] = _levelnumber * 4 + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, count - level2 + sideLength - 1 - (_levelnumber - 1) + (sideLength + 1) * i, 1 //back1
                                ] = _levelnumber * 5 + 1 + i;
                        }
                        break;
                    case 2:
                        // Check2
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, count - 1 - level2 * (_levelnumber - 1) + (level2 - 1) * i, 5 //front1
                                ] = 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, count - sideLength + (_levelnumber - 1) - (sideLength + 1) * i, 1 //top1
                                ] = _levelnumber + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, count - level2 + sideLength * (_levelnumber - 1) - (level2 + sideLength) * i, 0 //right1
                                ] = _levelnumber * 2 + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, level2 * (_levelnumber - 1) - (level2 - 1) * i, 4 //left1
                                ] = _levelnumber * 3 + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, sideLength - 1 - (_levelnumber - 1) + (sideLength + 1) * i, 3 //down1
                                ] = _levelnumber * 4 + 1 + i;
                        }
                        for (int i = 0; i < _levelnumber; ++i)
                        {
                            array[checker, level2 - 1 - sideLength * (_levelnumber - 1) + (level2 + sideLength) * i, 2 //back1
                                ] = _levelnumber * 5 + 1 + i;
                        }
                        break;
                }
            }
        }
        return array;
    }

    /// <summary>
    /// First p builder. Each variant puts two values on two faces of one start cube, then walks
    /// straight rows of cubes, each entry one more than the one before, for 4 * sideLength
    /// positions. Trace for side 4, variant 0: cube 63 gets 1 and 2, cubes 47, 31 and 15 get 3 to
    /// 5, and the walk circles the iy = 3 layer through 14, 13, 12, 28, 44, 60, 61 and 62, ending
    /// at 16.
    /// </summary>
    private int[,,] FirstElectron1(int sideLength)
    {
        int level2 = sideLength * sideLength;
        int count = cubes.Count;
        var array = new int[3, count, 6];
        for (int checker = 0; checker < 3; ++checker)
        {
            switch (checker)
            {
                case 0:
                    // Check0
                    // Line1
                    array[checker, count - 1, 1
                        ] = 1;
                    array[checker, count - 1, 2
                        ] = array[checker, count - 1, 1
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, -1 + level2 * (i + 1), 2
                            ] = array[checker, -1 + level2 * (i + 2), 2
                                ] + 1;
                    }
                    // Line3
                    array[checker, level2 - 1, 3
                        ] = array[checker, level2 - 1, 2
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, level2 - sideLength + i, 3
                            ] = array[checker, level2 - sideLength + i + 1, 3
                                ] + 1;
                    }
                    // Line5
                    array[checker, level2 - sideLength, 0
                        ] = array[checker, level2 - sideLength, 3
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, -sideLength + level2 * (i + 1), 0
                            ] = array[checker, -sideLength + level2 * i, 0
                                ] + 1;
                    }
                    // Line7
                    array[checker, -sideLength + count, 1
                        ] = array[checker, -sideLength + count, 0
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, -sideLength + count + i, 1
                            ] = array[checker, -sideLength + count + i - 1, 1
                                ] + 1;
                    }
                    break;
                case 1:
                    // Check1
                    // Line1
                    array[checker, count - 1, 2
                        ] = 1;
                    array[checker, count - 1, 5
                        ] = array[checker, count - 1, 2
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - sideLength + i, 5
                            ] = array[checker, count - sideLength + i + 1, 5
                                ] + 1;
                    }
                    // Line3
                    array[checker, count - sideLength, 0
                        ] = array[checker, count - sideLength, 5
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - level2 + sideLength * i, 0
                            ] = array[checker, count - level2 + sideLength * (i + 1), 0
                                ] + 1;
                    }
                    // Line5
                    array[checker, count - level2, 4
                        ] = array[checker, count - level2, 0
                            ] + 1;
                    // Line6
                    for (int i = 1; i <= sideLength - 1; ++i)
                    {
                        array[checker, count - level2 + i, 4
                            ] = array[checker, count - level2 + i - 1, 4
                                ] + 1;
                    }
                    // Line7
                    array[checker, count - level2 + sideLength - 1, 2
                        ] = array[checker, count - level2 + sideLength - 1, 4
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, count - level2 - 1 + sideLength * (i + 1), 2
                            ] = array[checker, count - level2 - 1 + sideLength * i, 2
                                ] + 1;
                    }
                    break;
                case 2:
                    // Check2
                    // Line1
                    array[checker, count - 1, 5
                        ] = 1;
                    array[checker, count - 1, 1
                        ] = array[checker, count - 1, 5
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, -1 + count - level2 + sideLength * (i + 1), 1
                            ] = array[checker, -1 + count - level2 + sideLength * (i + 2), 1
                                ] + 1;
                    }
                    // Line3
                    array[checker, count - level2 + sideLength - 1, 4
                        ] = array[checker, count - level2 + sideLength - 1, 1
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, sideLength - 1 + level2 * i, 4
                            ] = array[checker, sideLength - 1 + level2 * (i + 1), 4
                                ] + 1;
                    }
                    // Line5
                    array[checker, sideLength - 1, 3
                        ] = array[checker, sideLength - 1, 4
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, -1 + sideLength * (i + 1), 3
                            ] = array[checker, -1 + sideLength * i, 3
                                ] + 1;
                    }
                    // Line7
                    array[checker, -1 + level2, 5
                        ] = array[checker, -1 + level2, 3
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, -1 + level2 * (i + 1), 5
                            ] = array[checker, -1 + level2 * (i + 0), 5
                                ] + 1;
                    }
                    break;
            }
            // Positions above 4 * sideLength are folded with modulo. A continuous walk of exactly
            // 4 * sideLength steps from 1 ends at that bound, which stays unchanged because the
            // test is strictly greater.
            int len = sideLength * 4;
            for (int i = 0; i < count; ++i)
            {
                for (int j = 0; j < 6; ++j)
                {
                    if (array[checker, i, j] > len)
                    {
                        array[checker, i, j] %= len;
                    }
                }
            }
        }
        return array;
    }

    /// <summary>
    /// Second p builder, walked the same way but from cube sideLength - 1. For side 4, variant 0
    /// circles the iz = 3 layer through cubes 3, 7, 11, 15, 31, 47, 63, 59, 55, 51, 35 and 19,
    /// numbering 1 to 16.
    /// </summary>
    private int[,,] SecondElectron1(int sideLength)
    {
        int level2 = sideLength * sideLength;
        int count = cubes.Count;
        var array = new int[3, count, 6];
        for (int checker = 0; checker < 3; ++checker)
        {
            switch (checker)
            {
                case 0:
                    // Check0
                    // Line1
                    array[checker, sideLength - 1, 4
                        ] = 1;
                    array[checker, sideLength - 1, 3
                        ] = array[checker, sideLength - 1, 4
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, level2 - 1 - sideLength * i, 3
                            ] = array[checker, level2 - 1 - sideLength * (i + 1), 3
                                ] + 1;
                    }
                    // Line3
                    array[checker, level2 - 1, 5
                        ] = array[checker, level2 - 1, 3
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - 1 - level2 * i, 5
                            ] = array[checker, count - 1 - level2 * (i + 1), 5
                                ] + 1;
                    }
                    // Line5
                    array[checker, count - 1, 1
                        ] = array[checker, count - 1, 5
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, count - 1 - sideLength * i, 1
                            ] = array[checker, count - 1 - sideLength * (i - 1), 1
                                ] + 1;
                    }
                    // Line7
                    array[checker, count - 1 - level2 + sideLength, 4
                        ] = array[checker, count - 1 - level2 + sideLength, 1
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, count - 1 + sideLength - level2 * (i + 1), 4
                            ] = array[checker, count - 1 + sideLength - level2 * i, 4
                                ] + 1;
                    }
                    break;
                case 1:
                    // Check1
                    // Line1
                    array[checker, sideLength - 1, 3
                        ] = 1;
                    array[checker, sideLength - 1, 2
                        ] = array[checker, sideLength - 1, 3
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count + sideLength - 1 - level2 * (i + 1), 2
                            ] = array[checker, count + sideLength - 1 - level2 * (i + 2), 2
                                ] + 1;
                    }
                    // Line3
                    array[checker, count + sideLength - 1 - level2, 1
                        ] = array[checker, count + sideLength - 1 - level2, 2
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - level2 + i, 1
                            ] = array[checker, count - level2 + (i + 1), 1
                                ] + 1;
                    }
                    // Line5
                    array[checker, count - level2, 0
                        ] = array[checker, count - level2, 1
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, count - level2 * (i + 1), 0
                            ] = array[checker, count - level2 * i, 0
                                ] + 1;
                    }
                    // Line7
                    array[checker, 0, 3
                        ] = array[checker, 0, 0
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, i, 3
                            ] = array[checker, i - 1, 3
                                ] + 1;
                    }
                    break;
                case 2:
                    // Check2
                    // Line1
                    array[checker, sideLength - 1, 2
                        ] = 1;
                    array[checker, sideLength - 1, 4
                        ] = array[checker, sideLength - 1, 2
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, i, 4
                            ] = array[checker, i + 1, 4
                                ] + 1;
                    }
                    // Line3
                    array[checker, 0, 0
                        ] = array[checker, 0, 4
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 1; i > 0; --i)
                    {
                        array[checker, level2 - sideLength * (i), 0
                            ] = array[checker, level2 - sideLength * (i + 1), 0
                                ] + 1;
                    }
                    // Line5
                    array[checker, level2 - sideLength, 5
                        ] = array[checker, level2 - sideLength, 0
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, level2 - sideLength + i, 5
                            ] = array[checker, level2 - sideLength + (i - 1), 5
                                ] + 1;
                    }
                    // Line7
                    array[checker, -1 + level2, 2
                        ] = array[checker, -1 + level2, 5
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, level2 - 1 - sideLength * i, 2
                            ] = array[checker, level2 - 1 - sideLength * (i - 1), 2
                                ] + 1;
                    }
                    break;
            }
            // Same fold as in FirstElectron1; a walk that stays within 4 * sideLength leaves every
            // value as written.
            int len = sideLength * 4;
            for (int i = 0; i < count; ++i)
            {
                for (int j = 0; j < 6; ++j)
                {
                    if (array[checker, i, j] > len)
                    {
                        array[checker, i, j] %= len;
                    }
                }
            }
        }
        return array;
    }

    /// <summary>
    /// Third p builder, starting at cube count - level2. For side 4, variant 0 circles the iz = 0
    /// layer through cubes 48, 52, 56, 60, 44, 28, 12, 8, 4, 0, 16 and 32.
    /// </summary>
    private int[,,] ThirdElectron1(int sideLength)
    {
        int level2 = sideLength * sideLength;
        int count = cubes.Count;
        var array = new int[3, count, 6];
        for (int checker = 0; checker < 3; ++checker)
        {
            switch (checker)
            {
                case 0:
                    // Check0
                    // Line1
                    array[checker, count - level2, 4
                        ] = 1;
                    array[checker, count - level2, 1
                        ] = array[checker, count - level2, 4
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - sideLength * (i + 1), 1
                            ] = array[checker, count - sideLength * (i + 2), 1
                                ] + 1;
                    }
                    // Line3
                    array[checker, count - sideLength, 5
                        ] = array[checker, count - sideLength, 1
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, -sideLength + level2 * (i + 1), 5
                            ] = array[checker, -sideLength + level2 * (i + 2), 5
                                ] + 1;
                    }
                    // Line5
                    array[checker, -sideLength + level2, 3
                        ] = array[checker, -sideLength + level2, 5
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, level2 - sideLength * (i + 1), 3
                            ] = array[checker, level2 - sideLength * i, 3
                                ] + 1;
                    }
                    // Line7
                    array[checker, 0, 4
                        ] = array[checker, 0, 3
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, level2 * i, 4
                            ] = array[checker, level2 * (i - 1), 4
                                ] + 1;
                    }
                    break;
                case 1:
                    // Check1
                    // Line1
                    array[checker, count - level2, 1
                        ] = 1;
                    array[checker, count - level2, 0
                        ] = array[checker, count - level2, 1
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, level2 * i, 0
                            ] = array[checker, level2 * (i + 1), 0
                                ] + 1;
                    }
                    // Line3
                    array[checker, 0, 3
                        ] = array[checker, 0, 0
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, sideLength - (i + 1), 3
                            ] = array[checker, sideLength - (i + 2), 3
                                ] + 1;
                    }
                    // Line5
                    array[checker, sideLength - 1, 2
                        ] = array[checker, sideLength - 1, 3
                            ] + 1;
                    // Line6
                    for (int i = 0; i < sideLength - 1; ++i)
                    {
                        array[checker, sideLength - 1 + level2 * (i + 1), 2
                            ] = array[checker, sideLength - 1 + level2 * (i - 0), 2
                                ] + 1;
                    }
                    // Line7
                    array[checker, sideLength + count - level2 - 1, 1
                        ] = array[checker, sideLength + count - level2 - 1, 2
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, sideLength + count - level2 - (i + 1), 1
                            ] = array[checker, sideLength + count - level2 - (i + 0), 1
                                ] + 1;
                    }
                    break;
                case 2:
                    // Check2
                    // Line1
                    array[checker, count - level2, 0
                        ] = 1;
                    array[checker, count - level2, 4
                        ] = array[checker, count - level2, 0
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - level2 + sideLength - (i + 1), 4
                            ] = array[checker, count - level2 + sideLength - (i + 2), 4
                                ] + 1;
                    }
                    // Line3
                    array[checker, count - level2 + sideLength - 1, 2
                        ] = array[checker, count - level2 + sideLength - 1, 4
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - 1 - sideLength * (i), 2
                            ] = array[checker, count - 1 - sideLength * (i + 1), 2
                                ] + 1;
                    }
                    // Line5
                    array[checker, count - 1, 5
                        ] = array[checker, count - 1, 2
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, count - (i + 1), 5
                            ] = array[checker, count - (i + 0), 5
                                ] + 1;
                    }
                    // Line7
                    array[checker, count - sideLength, 0
                        ] = array[checker, count - sideLength, 5
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, count - sideLength * (i + 1), 0
                            ] = array[checker, count - sideLength * (i + 0), 0
                                ] + 1;
                    }
                    break;
            }
            int len = sideLength * 4;
            for (int i = 0; i < count; ++i)
            {
                for (int j = 0; j < 6; ++j)
                {
                    if (array[checker, i, j] > len)
                    {
                        array[checker, i, j] %= len;
                    }
                }
            }
        }
        return array;
    }

    /// <summary>
    /// Fourth p builder, starting at cube level2 - sideLength. For side 4, variant 0 visits the iz
    /// = 0 layer through cubes 12, 8, 4, 0, 16, 32, 48, 52, 56, 60, 44 and 28, on face slots that
    /// differ from ThirdElectron1's.
    /// </summary>
    private int[,,] FourthElectron1(int sideLength)
    {
        int level2 = sideLength * sideLength;
        int count = cubes.Count;
        var array = new int[3, count, 6];
        for (int checker = 0; checker < 3; ++checker)
        {
            switch (checker)
            {
                case 0:
                    // Check0
                    // Line1
                    array[checker, level2 - sideLength, 5
                        ] = 1;
                    array[checker, level2 - sideLength, 3
                        ] = array[checker, level2 - sideLength, 5
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, i * sideLength, 3
                            ] = array[checker, (i + 1) * sideLength, 3
                                ] + 1;
                    }
                    // Line3
                    array[checker, 0, 4
                        ] = array[checker, 0, 3
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - level2 * (i + 1), 4
                            ] = array[checker, count - level2 * (i + 2), 4
                                ] + 1;
                    }
                    // Line5
                    array[checker, count - level2, 1
                        ] = array[checker, count - level2, 4
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, count - level2 + sideLength * i, 1
                            ] = array[checker, count - level2 + sideLength * (i - 1), 1
                                ] + 1;
                    }
                    // Line7
                    array[checker, count - sideLength, 5
                        ] = array[checker, count - sideLength, 1
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, count - sideLength - level2 * i, 5
                            ] = array[checker, count - sideLength - level2 * (i - 1), 5
                                ] + 1;
                    }
                    break;
                case 1:
                    // Check1
                    // Line1
                    array[checker, level2 - sideLength, 3
                        ] = 1;
                    array[checker, level2 - sideLength, 0
                        ] = array[checker, level2 - sideLength, 3
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - sideLength - level2 * i, 0
                            ] = array[checker, count - sideLength - level2 * (i + 1), 0
                                ] + 1;
                    }
                    // Line3
                    array[checker, count - sideLength, 1
                        ] = array[checker, count - sideLength, 0
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - (i + 1), 1
                            ] = array[checker, count - (i + 2), 1
                                ] + 1;
                    }
                    // Line5
                    array[checker, count - 1, 2
                        ] = array[checker, count - 1, 1
                            ] + 1;
                    // Line6
                    for (int i = 0; i < sideLength - 1; ++i)
                    {
                        array[checker, count - 1 - level2 * (i + 1), 2
                            ] = array[checker, count - 1 - level2 * (i - 0), 2
                                ] + 1;
                    }
                    // Line7
                    array[checker, level2 - 1, 3
                        ] = array[checker, -1 + level2, 2
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, level2 - (i + 1), 3
                            ] = array[checker, level2 - (i + 0), 3
                                ] + 1;
                    }
                    break;
                case 2:
                    // Check2
                    // Line1
                    array[checker, level2 - sideLength, 0
                        ] = 1;
                    array[checker, level2 - sideLength, 5
                        ] = array[checker, level2 - sideLength, 0
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, level2 - (i + 1), 5
                            ] = array[checker, level2 - (i + 2), 5
                                ] + 1;
                    }
                    // Line3
                    array[checker, -1 + level2, 2
                        ] = array[checker, level2 - 1, 5
                            ] + 1;
                    // Line4
                    for (int i = sideLength - 1; i > 0; --i)
                    {
                        array[checker, -1 + sideLength * (i), 2
                            ] = array[checker, -1 + sideLength * (i + 1), 2
                                ] + 1;
                    }
                    // Line5
                    array[checker, sideLength - 1, 4
                        ] = array[checker, -1 + sideLength, 2
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, sideLength - 1 - (i), 4
                            ] = array[checker, sideLength - (i + 0), 4
                                ] + 1;
                    }
                    // Line7
                    array[checker, 0, 0
                        ] = array[checker, 0, 4
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, sideLength * i, 0
                            ] = array[checker, sideLength * (i - 1), 0
                                ] + 1;
                    }
                    break;
            }
            int len = sideLength * 4;
            for (int i = 0; i < count; ++i)
            {
                for (int j = 0; j < 6; ++j)
                {
                    if (array[checker, i, j] > len)
                    {
                        array[checker, i, j] %= len;
                    }
                }
            }
        }
        return array;
    }

    /// <summary>
    /// Builds one d table on a fixed 6-wide layout whatever the grid size; the argument picks the
    /// starting number 2u + 1. Each variant writes 18 positions: two on the last cube, then five,
    /// one, five, one and four more. They are numbered upward from the start and folded above 18,
    /// so u = 1 runs 3 to 18 and then 1, 2.
    /// </summary>
    private int[,,] FirstElectron2(int unpairedelectrons)
    {
        int sideLength = 6;
        int level2 = sideLength * sideLength;
        int level3 = unpairedelectrons * 2 + 1;
        int count = cubes.Count;
        var array = new int[3, count, 6];
        for (int checker = 0; checker < 3; ++checker)
        {
            switch (checker)
            {
                case 0:
                    // Check0
                    // Line1
                    array[checker, count - 1, 1
                        ] = level3;
                    array[checker, count - 1, 2
                        ] = array[checker, count - 1, 1
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        // Stepping by level2 + sideLength = 42 indexes moves one along both x and
                        // y, so for variant 0 this segment visits cubes (i, i, 5) along a diagonal
                        // rather than an edge.
                        array[checker, sideLength - 1 + (level2 + sideLength) * i, 2
                            ] = array[checker, sideLength - 1 + (level2 + sideLength) * (i + 1), 2
                                ] + 1;
                    }
                    // Line3
                    array[checker, sideLength - 1, 4
                        ] = array[checker, sideLength - 1, 2
                            ] + 1;
                    // Line4
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, sideLength - 1 + level2 * i - i, 4
                            ] = array[checker, sideLength - 1 + level2 * (i - 1) - (i - 1), 4
                                ] + 1;
                    }
                    // Line5
                    array[checker, -level2 + count, 1
                        ] = array[checker, -level2 + count, 4
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, -level2 + count + (sideLength + 1) * i, 1
                            ] = array[checker, -level2 + count + (sideLength + 1) * (i - 1), 1
                                ] + 1;
                    }
                    break;
                case 1:
                    // Check1
                    // Line1
                    array[checker, count - 1, 2
                        ] = level3;
                    array[checker, count - 1, 5
                        ] = array[checker, count - 1, 2
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, -sideLength + level2 + (level2 + 1) * i, 5
                            ] = array[checker, -sideLength + level2 + (level2 + 1) * (i + 1), 5
                                ] + 1;
                    }
                    // Line3
                    array[checker, -sideLength + level2, 3
                        ] = array[checker, -sideLength + level2, 5
                            ] + 1;
                    // Line4
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, -sideLength + level2 + (1 - sideLength) * i, 3
                            ] = array[checker, -sideLength + level2 + (1 - sideLength) * (i - 1), 3
                                ] + 1;
                    }
                    // Line5
                    array[checker, sideLength - 1, 2
                        ] = array[checker, sideLength - 1, 3
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, sideLength - 1 + level2 * i + sideLength * i, 2
                            ] = array[checker, sideLength - 1 + level2 * (i - 1) + sideLength * (i - 1), 2
                                ] + 1;
                    }
                    break;
                case 2:
                    // Check2
                    // Line1
                    array[checker, count - 1, 5
                        ] = level3;
                    array[checker, count - 1, 1
                        ] = array[checker, count - 1, 5
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - level2 + (sideLength + 1) * i, 1
                            ] = array[checker, count - level2 + (sideLength + 1) * (i + 1), 1
                                ] + 1;
                    }
                    // Line3
                    array[checker, count - level2, 0
                        ] = array[checker, count - level2, 1
                            ] + 1;
                    // Line4
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, count - level2 + (sideLength - level2) * i, 0
                            ] = array[checker, count - level2 + (sideLength - level2) * (i - 1), 0
                                ] + 1;
                    }
                    // Line5
                    array[checker, -sideLength + level2, 5
                        ] = array[checker, -sideLength + level2, 0
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, -sideLength + level2 + (level2 + 1) * i, 5
                            ] = array[checker, -sideLength + level2 + (level2 + 1) * (i - 1), 5
                                ] + 1;
                    }
                    break;
            }
            for (int i = 0; i < count; ++i)
            {
                for (int j = 0; j < 6; ++j)
                {
                    // Values are folded modulo 18, not by MaxStep. A value of exactly 18 is kept,
                    // and the largest start, 17, reaches at most 34, which folds to 16.
                    if (array[checker, i, j] > 18)
                    {
                        array[checker, i, j] %= 18;
                    }
                }
            }
        }
        return array;
    }

    /// <summary>
    /// f builder. The start number is u * sideLength / 4 + 1, evaluated as (u * sideLength) / 4 in
    /// integer arithmetic, so at side 8 u = 3 starts at 7 and u = 15 at 31. Each variant writes 4 *
    /// sideLength positions, upward from the start.
    /// </summary>
    private int[,,] FirstElectron3(int unpairedelectrons, int sideLength)
    {
        int level2 = sideLength * sideLength;
        int level3 = (unpairedelectrons * sideLength / 4) + 1;
        int count = cubes.Count;
        var array = new int[3, count, 6];
        for (int checker = 0; checker < 3; ++checker)
        {
            switch (checker)
            {
                case 0:
                    // Check0
                    // Line1
                    array[checker, count - 1, 1
                        ] = level3;
                    array[checker, count - 1, 2
                        ] = array[checker, count - 1, 1
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, sideLength - 1 + (level2 + sideLength) * i, 2
                            ] = array[checker, sideLength - 1 + (level2 + sideLength) * (i + 1), 2
                                ] + 1;
                    }
                    // Line3
                    array[checker, sideLength - 1, 3
                        ] = array[checker, sideLength - 1, 2
                            ] + 1;
                    // Line4
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, sideLength - 1 + (sideLength - 1) * i, 3
                            ] = array[checker, sideLength - 1 + (sideLength - 1) * (i - 1), 3
                                ] + 1;
                    }
                    // Line5
                    array[checker, level2 - sideLength, 0
                        ] = array[checker, level2 - sideLength, 3
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, (level2 - sideLength) * (i + 1), 0
                            ] = array[checker, (level2 - sideLength) * i, 0
                                ] + 1;
                    }
                    // Line7
                    array[checker, count - level2, 1
                        ] = array[checker, count - level2, 0
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, -level2 + count + (sideLength + 1) * i, 1
                            ] = array[checker, -level2 + count + (sideLength + 1) * (i - 1), 1
                                ] + 1;
                    }
                    break;
                case 1:
                    // Check1
                    // Line1
                    array[checker, count - 1, 2
                        ] = level3;
                    array[checker, count - 1, 5
                        ] = array[checker, count - 1, 2
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, -sideLength + level2 + (level2 + 1) * i, 5
                            ] = array[checker, -sideLength + level2 + (level2 + 1) * (i + 1), 5
                                ] + 1;
                    }
                    // Line3
                    array[checker, -sideLength + level2, 0
                        ] = array[checker, -sideLength + level2, 5
                            ] + 1;
                    // Line4
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, (level2 - sideLength) * (i + 1), 0
                            ] = array[checker, (level2 - sideLength) * i, 0
                                ] + 1;
                    }
                    // Line5
                    array[checker, count - level2, 4
                        ] = array[checker, count - level2, 0
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, count - level2 - (level2 - 1) * i, 4
                            ] = array[checker, count - level2 - (level2 - 1) * (i - 1), 4
                                ] + 1;
                    }
                    // Line7
                    array[checker, sideLength - 1, 2
                        ] = array[checker, sideLength - 1, 4
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, sideLength - 1 + (level2 + sideLength) * i, 2
                            ] = array[checker, sideLength - 1 + (level2 + sideLength) * (i - 1), 2
                                ] + 1;
                    }
                    break;
                case 2:
                    // Check2
                    // Line1
                    array[checker, count - 1, 5
                        ] = level3;
                    array[checker, count - 1, 1
                        ] = array[checker, count - 1, 5
                            ] + 1;
                    // Line2
                    for (int i = sideLength - 2; i >= 0; --i)
                    {
                        array[checker, count - level2 + (sideLength + 1) * i, 1
                            ] = array[checker, count - level2 + (sideLength + 1) * (i + 1), 1
                                ] + 1;
                    }
                    // Line3
                    array[checker, count - level2, 4
                        ] = array[checker, count - level2, 1
                            ] + 1;
                    // Line4
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, count - level2 - (level2 - 1) * i, 4
                            ] = array[checker, count - level2 - (level2 - 1) * (i - 1), 4
                                ] + 1;
                    }
                    // Line5
                    array[checker, sideLength - 1, 3
                        ] = array[checker, sideLength - 1, 4
                            ] + 1;
                    // Line6
                    for (int i = 1; i < sideLength; ++i)
                    {
                        array[checker, (sideLength - 1) * (i + 1), 3
                            ] = array[checker, (sideLength - 1) * i, 3
                                ] + 1;
                    }
                    // Line7
                    array[checker, -sideLength + level2, 5
                        ] = array[checker, -sideLength + level2, 3
                            ] + 1;
                    // Line8
                    for (int i = 1; i < sideLength - 1; ++i)
                    {
                        array[checker, -sideLength + level2 + (level2 + 1) * i, 5
                            ] = array[checker, -sideLength + level2 + (level2 + 1) * (i - 1), 5
                                ] + 1;
                    }
                    break;
            }
            for (int i = 0; i < count; ++i)
            {
                for (int j = 0; j < 6; ++j)
                {
                    // Values above 4 * sideLength are folded back, so at side 8 with start 31 the
                    // walk runs 31, 32, then 1 up to 30.
                    if (array[checker, i, j] > 4 * sideLength)
                    {
                        array[checker, i, j] %= 4 * sideLength;
                    }
                }
            }
        }
        return array;
    }

    /// <summary>
    /// Rewrite the code to create more logic:
    /// The checker(s) are saved strictly in the same order in an array.
    /// ·Three inputs should be .
    /// -First, index of reverse logic checker.
    /// -Second, count of cubes to the ordered set.
    /// -Third, boundary(side length) of cubes to the ordered set.
    /// ·Three outputs should be .
    /// -An ordered set of the same size as the first input
    ///     with a larger step size and a boundary inverted from the unit cubes.
    /// </summary>
    /// <param name="rc">the input ordered set</param>
    /// <returns>the mirror ordered set</returns>
    private int[,,] Mirror(int[,,] rc)
    {
        // Uses cubes.Count, so the input table must have been built for the current cube list, and
        // SumStep and MaxStep must already hold this type's values.
        int count = cubes.Count;
        var array = new int[3, count, 6];
        for (int checker = 0; checker < 3; checker++)
        {
            for (int cube = 0; cube < count; cube++)
            {
                // Index count - 1 - cube is the grid point reflected through the centre: (ix, iy,
                // iz) maps to (n-1-ix, n-1-iy, n-1-iz). Face slots are swapped in pairs, 0 with 2,
                // 1 with 3 and 4 with 5, and every position is renumbered by _switch.
                array[checker, cube, 0] = _switch(rc[checker, count - 1 - cube, 2]);
                array[checker, cube, 1] = _switch(rc[checker, count - 1 - cube, 3]);
                array[checker, cube, 2] = _switch(rc[checker, count - 1 - cube, 0]);
                array[checker, cube, 3] = _switch(rc[checker, count - 1 - cube, 1]);
                array[checker, cube, 4] = _switch(rc[checker, count - 1 - cube, 5]);
                array[checker, cube, 5] = _switch(rc[checker, count - 1 - cube, 4]);
            }
        }
        return array;
    }

    /// <summary>
    /// Renumbers a position in reverse: p becomes SumStep - p, folded by MaxStep when it exceeds
    /// MaxStep. For s at L = 1 (8 and 6): 1 stays 1, 2 becomes 6, 3 becomes 5, 6 becomes 2. For p
    /// at L = 2 (19 and 16): 1 becomes 2, 2 becomes 1, 3 becomes 16. Because the numbering runs
    /// backward, the mirrored head travels in the opposite sense as Step grows.
    /// </summary>
    private int _switch(int position)
    {
        // 值为0则不是电子站位
        if (0 == position)
        {
            // 0 marks a face with no position and must stay 0, otherwise Draw would pass it to
            // marquee and light the face.
            return position;
        }
        // 倒转值
        position = SumStep - position;
        // 正好越级切换，则指向下一层级
        if (position > MaxStep)
        {
            // 在（ma,si]空间里倒对称后指向同个值
            return position % MaxStep;
        }
        // 再同个层级区间
        else
        {
            return position;
        }
    }

    /// <summary>
    /// Recolors the pool for the current Step and counts Draw calls. Each drawn face, after
    /// CustomCube.ClearColors, sums marquee values over all three variants of every table: G into
    /// color index 1, R into 0 and B into 2. Overlapping tables on one face add up.
    /// </summary>
    public void Draw()
    {
        // Blank-type pools, and frozen pools after their one frame, return here without painting
        // or advancing drawCount.
        if (_stope == 2) return;
        // Per face slot count of lookups that hit the head value 127 in this call. A new array is
        // made on each call, so getFaceCharge sees one frame only.
        int[] face_c = new int[6];
        int count = cubes.Count;
        // Electron color G
        // First initialization
        if (count == 1)
        {
            // Single-cube pools read cube index 0 from every table and do not call getFaceCharge.
            var customCube = cubes[0];
            customCube.ClearColors();
            for (int face = 0; face < 6; ++face)
            {
                // Check G
                for (int checker = 0; checker < _g; ++checker)
                {
                    for (int ci = 0; ci < 3; ++ci)
                    {
                        // No exception is caught on this path, so a table slot below _g or _rb
                        // that is still null throws out of Draw.
                        int offset = checkersG[checker][ci, 0, face];
                        if (offset > 0)
                        {
                            int arrow = marquee(offset);
                            if (arrow == 127) face_c[face] += 1;
                            customCube._faces_colors[face, 1] += arrow;
                        }
                    }
                }
                // Check R B
                for (int checker = 0; checker < _rb; ++checker)
                {
                    for (int ci = 0; ci < 3; ++ci)
                    {
                        int offsetR = checkersR[checker][ci, 0, face];
                        if (offsetR > 0)
                        {
                            int arrowR = marquee(offsetR);
                            if (arrowR == 127) face_c[face] += 1;
                            customCube._faces_colors[face, 0] += arrowR;
                        }
                        int offsetB = checkersB[checker][ci, 0, face];
                        if (offsetB > 0)
                        {
                            int arrowB = marquee(offsetB);
                            if (arrowB == 127) face_c[face] += 1;
                            customCube._faces_colors[face, 2] += arrowB;
                        }
                    }
                }
            }
            // Step advances once every drawMax calls; at level 0, with drawMax 640, drawCount
            // returns to 0 after the 640th call. STOP holds Step still, but the counter keeps
            // cycling.
            drawCount += 1;
            if (drawCount % drawMax == 0)
            {
                if (!STOP)
                {
                    Step += 1;
                }
                drawCount = 0;
            }
            // A stope pool draws this single frame and then turns Draw off; the flag changes
            // before CustomCube.Draw, so this frame is still shown.
            if (_stope == 1) _stope = 2;
            customCube.Draw();
        }
        // the other situation
        else
        {
            // Grid path: level is the side 2L and level2 the cubes per x layer, matching the
            // x-outer, z-inner build order.
            int level = _levelnumber * 2;
            int level2 = level * level;
            // Direct addition of colors
            for (int i = 0; i < count; ++i)
            {
                // Decodes index i into x, y and z layers. For example, with side 4, i = 27 gives
                // 27 / 16 = 1, (27 % 16) / 4 = 2 and 11 % 4 = 3.
                int count1 = i / level2;
                int count2 = (i % level2) / level;
                int count3 = (i % level2) % level;
                // Only cubes with at least one coordinate on the boundary are cleared and drawn;
                // interior cubes are not touched by this loop.
                if (count1 == 0 || count1 == level - 1
                    || count2 == 0 || count2 == level - 1
                    || count3 == 0 || count3 == level - 1)
                {
                    // On the freeze frame, cubes on exactly one outer face are skipped, so only
                    // edge and corner cubes (two or three boundary coordinates) are drawn. At side
                    // 2 every cube is a corner, so none is skipped.
                    if (_stope == 1)
                    {
                        int _count = 0;
                        if (count1 == 0)
                        {
                            _count += 1;
                        }
                        else if (count1 == level - 1)
                        {
                            _count += 1;
                        }
                        if (count2 == 0)
                        {
                            _count += 1;
                        }
                        else if (count2 == level - 1)
                        {
                            _count += 1;
                        }
                        if (count3 == 0)
                        {
                            _count += 1;
                        }
                        else if (count3 == level - 1)
                        {
                            _count += 1;
                        }
                        if (_count == 1)
                        {
                            continue;
                        }
                    }
                    var customCube = cubes[i];
                    customCube.ClearColors();
                    // For each plane
                    for (int face = 0; face < 6; ++face)
                    {
                        // Check G
                        for (int checker = 0; checker < _g; ++checker)
                        {
                            for (int ci = 0; ci < 3; ++ci)
                            {
                                // A null table or an index outside the table throws here. The
                                // empty catch drops only that lookup, and the face keeps what the
                                // other lookups added.
                                try
                                {
                                    int offset = checkersG[checker][ci, i, face];
                                    if (offset > 0)
                                    {
                                        int arrow = marquee(offset);
                                        if (arrow == 127) face_c[face] += 1;
                                        customCube._faces_colors[face, 1] += arrow;
                                    }
                                }
                                catch { }
                            }
                        }
                        // Check R B
                        for (int checker = 0; checker < _rb; ++checker)
                        {
                            for (int ci = 0; ci < 3; ++ci)
                            {
                                try
                                {
                                    int offsetR = checkersR[checker][ci, i, face];
                                    if (offsetR > 0)
                                    {
                                        int arrowR = marquee(offsetR);
                                        if (arrowR == 127) face_c[face] += 1;
                                        customCube._faces_colors[face, 0] += arrowR;
                                    }
                                }
                                catch { }
                                try
                                {
                                    int offsetB = checkersB[checker][ci, i, face];
                                    if (offsetB > 0)
                                    {
                                        int arrowB = marquee(offsetB);
                                        if (arrowB == 127) face_c[face] += 1;
                                        customCube._faces_colors[face, 2] += arrowB;
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    customCube.Draw();
                }
            }
            // Time Distribution
            drawCount += 1;
            // Same timing as the single-cube path, but face_c goes to getFaceCharge first, so the
            // charge text reflects this frame, counted with Step before the increment.
            if (drawCount % drawMax == 0)
            {
                getFaceCharge(face_c);
                if (!STOP)
                {
                    Step += 1;
                }
                drawCount = 0;
            }
            if (_stope == 1) _stope = 2;
        }
    }
    /// <summary>
    /// Maps a position to a color amount for the current Step. (offset + Step) mod MaxStep equal to
    /// 1 gives 127, 2 gives 63 when the level is above 0, 3 gives 15 when the level is above 1,
    /// anything else 0. With MaxStep 16 and Step 3, offsets 14, 15 and 16 give 127, 63 and 15, so
    /// the head moves to lower positions with its trail behind it.
    /// </summary>
    private int marquee(int offset)
    {
        // Marquee
        offset += Step;
        switch (offset % MaxStep)
        {
            case 1:
                return 127;
            case 2:
                return _levelnumber > 0 ? 63 : 0;
            case 3:
                return _levelnumber > 1 ? 15 : 0;
        }
        return 0;
    }

    /// <summary>
    /// Formats face charge text from one Draw call's head counts. limit is the number of cubes on
    /// one face, (2L)^2. The first block prints raw counts, the second the counts divided by limit
    /// in integer division, which also overwrites the caller's array; for example, 10 hits on a
    /// 16-cube face average to 0.
    /// </summary>
    private void getFaceCharge(int[] _observes)
    {
        int limit = (int)Math.Pow(2 * _levelnumber, 2);

        // 面电荷数解释：
        // I_charge = 1/2 电子数
        // 其中J_charge = 0中性、负[0,x]电荷数（y拿掉了，一次只观察一个细分轨道）
        string _facecharge = "";
        // 计算面电荷数
        Dictionary<int, List<int>> alike_tables = new Dictionary<int, List<int>>();
        for (int i = 0; i < 6; ++i)
        {
            var result = _observes[i];
            if (alike_tables.ContainsKey(result))
            {
                alike_tables[result].Add(i);
            }
            else
            {
                alike_tables[result] = new List<int>() { i };
            }
            // Each line gives the face slot and its count as a negative number over 3, for example
            // "face 2 charge: -4/3 e".
            _facecharge += $"face {i} charge: -{result}/3 e\r\n";
        }
        _facecharge += "\r\n";
        // 计算每个左右两个面带电平均值
        for (int i = 0; i < 6; ++i)
        {
            _observes[i] /= limit;
            _facecharge += $"face {i} average charge: -{_observes[i]}/3 e\r\n";
        }
        // face_charge returns this text until the next Step boundary of a grid pool replaces it.
        _face_charge = _facecharge;
        // electron only for present testing
        if (_levelnumber > 1)
        {
            string _projectioncharge = "";
            int projectioncharge = 0;
            for (int i = 1; i < _levelnumber; ++i)
            {
                // For each inner level i from 1 to L - 1, the charge is shell count i - 1 halved
                // and then divided by limit, all in integer division, and 0 when confArray has no
                // such entry. With confArray {2, 8} and L = 3 (limit 36), both levels give 0.
                int charge = (i - 1 < confArray.Length ? confArray[i - 1] : 0) / 2 / limit;
                _projectioncharge += $"level {i} average projection charge: -{charge}/3 e\r\n";
                projectioncharge += charge;
            }
            _projectioncharge += "\r\n";
            for (int i = 0; i < 6; ++i)
            {
                // Each face total adds the summed inner-level charge to that face's averaged
                // count.
                int charge = _observes[i] + projectioncharge;
                _projectioncharge += $"face {i} total average charge: -{charge}/3 e\r\n";
            }
            _projection_charge = _projectioncharge;
        }
        else
        {
            _projection_charge = "";
        }
    }

    /// <summary>
    /// Returns the first cube's position, or the origin when the pool is empty or not yet built;
    /// ChangeLevel passes this value back into Create as the new pool position.
    /// </summary>
    public Vector3 GetTransformPosition()
    {
        if (cubes == null || cubes.Count == 0)
        {
            return Vector3.zero;
        }
        return cubes[0].transform.position;
    }

    /// <summary>
    /// Moves every cube to the same world position, so the cubes coincide afterwards; their grid
    /// offsets are not reapplied.
    /// </summary>
    public void SetReactionPosition(Vector3 newPosition)
    {
        foreach (CustomCube targetCube in cubes)
        {
            targetCube.transform.position = newPosition;
        }
    }

    /// <summary>
    /// Shifts every cube by the same offset, so the grid keeps its shape.
    /// </summary>
    public void PositionTarget(Vector3 dPosition)
    {
        foreach (CustomCube targetCube in cubes)
        {
            targetCube.transform.position += dPosition;
        }
    }

    /// <summary>
    /// Reflects each cube's position through the plane that contains the first cube of selectedCE
    /// and is perpendicular to the given world axis. Only Vector3.up, right and forward are
    /// handled; any other axis leaves positions unchanged. Rotations are not mirrored. The
    /// reference point is read once, so when selectedCE is this pool its first cube stays in place.
    /// </summary>
    public void MirrorPositionTarget(CubePool selectedCE, Vector3 rotationAxis)
    {
        // Get
        Vector3 sPosition = selectedCE.GetTransformPosition();
        // Mirror reflection position
        foreach (CustomCube targetCube in cubes)
        {
            var transform = targetCube.transform;
            var relativeVector = transform.position - sPosition;
            // Mirror reflection vector
            if (rotationAxis == Vector3.up)
            {
                relativeVector.y = -relativeVector.y;
            }
            else if (rotationAxis == Vector3.right)
            {
                relativeVector.x = -relativeVector.x;
            }
            else if (rotationAxis == Vector3.forward)
            {
                relativeVector.z = -relativeVector.z;
            }
            transform.position = sPosition + relativeVector;
        }
    }

    /// <summary>
    /// Turns each cube about its own pivot in local space, the default for Transform.Rotate.
    /// Positions do not change, so the grid does not turn as a whole.
    /// </summary>
    public void RotateAngle(Vector3 axis, float angle)
    {
        foreach (CustomCube targetCube in cubes)
        {
            targetCube.transform.Rotate(axis, angle);
        }
    }

    /// <summary>
    /// Orbits each cube's position about starposition by angle degrees around axis, using
    /// Quaternion.AngleAxis. Cube orientations stay as they were, unlike with RotateAngle.
    /// </summary>
    public void RotatePosition(Vector3 axis, float angle, Vector3 starposition)
    {
        foreach (CustomCube targetCube in cubes)
        {
            var transform = targetCube.transform;
            var relativeVector = transform.position - starposition;
            // Rotate given angle by axis
            relativeVector = Quaternion.AngleAxis(angle, axis) * relativeVector;
            transform.position = starposition + relativeVector;
        }
    }

    /// <summary>
    /// Changes the level by a relative amount and rebuilds. The result must stay within 0 to 7,
    /// otherwise nothing happens; level 7 with +1 is ignored. The rebuild reuses the current _g,
    /// _rb and orbital type, which include any earlier downgrade. It calls Create without the stope
    /// argument, so a frozen pool animates again. Step and drawCount carry over, and this pool is
    /// returned in every case.
    /// </summary>
    public CubePool ChangeLevel(int newlevelnumber)
    {
        newlevelnumber += _levelnumber;
        if (newlevelnumber < 0 || newlevelnumber > 7)
        {
            return this;
        }
        // The position must be read before Destroy empties the list, otherwise it would fall back
        // to the origin.
        var gameObjectBefore = this.GetTransformPosition();
        Destroy();
        Create(_id, _configurationstring, _g, _rb, _atomicorbitaltype, newlevelnumber, gameObjectBefore);
        return this;
    }

    /// <summary>
    /// Removes every cube object and clears both the list and cubeIDs, while the tables stay as
    /// they are. Inside this parameterless method, Destroy called with an argument binds to
    /// UnityEngine.Object.Destroy, not to this method.
    /// </summary>
    public void Destroy()
    {
        if (cubes != null && cubes.Count > 0)
        {
            foreach (CustomCube oldCube in cubes)
            {
                Destroy(oldCube.gameObject);
            }
            // Clearing rather than replacing the collections keeps GetTransformPosition returning
            // the origin until the next build.
            cubes.Clear(); cubeIDs.Clear();
        }
    }
}
