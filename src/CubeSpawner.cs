/*
 * Builds the structure picked in a dropdown through one of three builders, orbits the main camera
 * around the world origin, and hands per-frame input to the builder that holds the structure.
 * Awake gives each builder a back-reference to this component. The confirm button calls Destroy on
 * all three builders, creates through one of them, and makes the first builder with content the
 * IStrategy that Update runs every frame. The nested IUpdateRule classes read keys or the mouse,
 * change shared public fields (rotationAxis, targetAngle, waitSize and the visibility flags) and
 * call back into this class. A rotation happens in four steps: the axis lines are shown,
 * ChangeAxisStrategy picks an axis, Rotation_DownUpdateRule sets ±45 and logs it through
 * RecordAngle, and LineRotationUpdateRule runs its strategy while both angle and axis are set.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CubeSpawner : MonoBehaviour
{
    public PoolManager poolManager;
    public ManagerLink managerLink;
    public LinkSpawner linkSpawner;
    public CubePool fulcrum;

    /// <summary>
    /// Filled by CreateAxisLines in the order X, Y, Z. ShowAxisLines uses the indexes and
    /// ChangeAxisStrategy uses the names, so both the order and the names must stay as they are.
    /// </summary>
    public List<GameObject> axisLines = new List<GameObject>();
    /// <summary>
    /// Exactly three materials are expected, one per axis line in X, Y, Z order.
    /// </summary>
    public Material[] materials;

    public TMP_Dropdown numberDropdown;
    public Button confirmButton;
    public bool isMenuVisible = true;

    public bool isUserMenuVisible = false;
    public TextMeshProUGUI userText;

    public bool isLiveMessagingVisible = false;
    /// <summary>
    /// Text log of rotations, one "id:axis:angle" entry per turn. It is null until the first
    /// confirm click creates it.
    /// </summary>
    public Stack<string> record;
    /// <summary>
    /// Shows either the hint line or the rotation log. The log only updates while
    /// isLiveMessagingVisible is true.
    /// </summary>
    public TextMeshProUGUI topText;

    /// <summary>
    /// Despite its name this is a dropdown; its index plus 2 is the count passed to linkSpawner for
    /// entries 23 and 24.
    /// </summary>
    public TMP_Dropdown floorSlider;

    public Image lockSignal;
    public TextMeshProUGUI mouseText;

    // 相機參數
    private float distance = 100f;
    private float zoomSpeed = 2f;
    private Vector2 zoomLimits = new Vector2(5f, 200f);
    private float rotationSpeed = 0.2f;
    private float yaw = 0f;
    private float pitch = 20f;
    /// <summary>
    /// Pitch stops short of ±90 so the view never points straight along LookAt's default up vector.
    /// </summary>
    private Vector2 rotationLimits = new Vector2(-89f, 89f);
    private float moveSpeed = 10f;

    private Camera mainCamera;

    /// <summary>
    /// Axis for the next rotation. Zero means no axis is chosen, and both rotation rules then do
    /// nothing.
    /// </summary>
    public Vector3 rotationAxis = Vector3.zero;
    /// <summary>
    /// Countdown set to 10 by MoveSelected after a drop or a height change. WaitUpdateRule spends
    /// it 2 at a time.
    /// </summary>
    public int waitSize = 0;
    /// <summary>
    /// Either 0 or ±45. Only Rotation_DownUpdateRule sets it to ±45, and LineRotationUpdateRule
    /// resets it to 0 when no axis is chosen.
    /// </summary>
    public int targetAngle = 0;
    public Stack<Step> StepStack = new Stack<Step>();

    public class Step
    {
        public CubePool controllerP;
        public PoolManager controllerM;
        public ManagerLink controllerL;
        public StepDoType doType;
        public Vector3 doAxis;
        public int targetAngle;
        public Vector3 targetPosition;
    }

    /// <summary>
    /// Kinds of Step action. RecordAngle only ever creates rotation steps.
    /// </summary>
    public enum StepDoType
    {
        mirroring,
        position,
        rotation
    }

    private IStrategy strategy;

    /// <summary>
    /// Finds the first instance of each builder and passes this component to it. The catch is
    /// empty, so if poolManager is missing the NullReferenceException silently skips the setup of
    /// the other two builders as well.
    /// </summary>
    void Awake()
    {
        try
        {
            // 初始化組件
            poolManager = FindFirstObjectByType<PoolManager>();
            managerLink = FindFirstObjectByType<ManagerLink>();
            linkSpawner = FindFirstObjectByType<LinkSpawner>();
            // 初始化產生器件
            poolManager.Strategy(this);
            managerLink.Strategy(this);
            linkSpawner.Strategy(this);
        }
        catch
        {

        }
    }

    /// <summary>
    /// Places the camera with the default parameters, builds the hidden axis lines, wires the menu
    /// and hides the text panels. An unassigned reference stops the remaining steps without any
    /// message.
    /// </summary>
    void Start()
    {
        try
        {
            // 初始化相機位置
            mainCamera = Camera.main;
            MoveCamera(0, 0, 0);
            // 初始化軸線
            CreateAxisLines();
            // 執行菜單初始化
            numberDropdown.onValueChanged.AddListener(OnNumberDropdownChanged);
            confirmButton.onClick.AddListener(OnConfirmButtonClick);
            // 隱藏UI
            userText.gameObject.SetActive(false);
            topText.gameObject.SetActive(false);
            mouseText.gameObject.SetActive(false);
        }
        catch
        {

        }
    }

    /// <summary>
    /// Adds the inputs to distance, yaw and pitch, then sets the camera at the rotated offset and
    /// aims it at the origin. With the defaults (distance 100, pitch 20, yaw 0) the offset is
    /// Euler(20,0,0) applied to (0,0,-100), which is about (0, 34.2, -94.0): above and behind the
    /// origin.
    /// </summary>
    public void MoveCamera(float scroll, float moveh, float movev)
    {
        // 滑鼠滾輪調整縮放
        distance -= scroll * zoomSpeed;
        // Scroll of +1 shortens the distance by zoomSpeed, 2 units, which zooms in. The result is
        // clamped to 5..200.
        distance = Mathf.Clamp(distance, zoomLimits.x, zoomLimits.y);

        // 鍵盤調整視角
        yaw += moveh * rotationSpeed;
        pitch += movev * rotationSpeed;
        pitch = Mathf.Clamp(pitch, rotationLimits.x, rotationLimits.y);

        Vector3 offset = Quaternion.Euler(pitch, yaw, 0) * new Vector3(0, 0, -distance);
        mainCamera.transform.position = Vector3.zero + offset;
        mainCamera.transform.LookAt(Vector3.zero);
    }

    /// <summary>
    /// Each primitive starts at the world root with identity rotation. The lines stay hidden until
    /// ShowAxisLines places them. With any material count other than 3 the list stays empty, and
    /// ShowAxisLines would then fail on axisLines[0].
    /// </summary>
    private void CreateAxisLines()
    {
        if (materials.Length == 3)
        {
            axisLines.Add(GameObject.CreatePrimitive(PrimitiveType.Cylinder));
            axisLines[0].name = "AxisLineX";
            axisLines[0].GetComponent<Renderer>().material = materials[0];
            axisLines[0].SetActive(false);

            axisLines.Add(GameObject.CreatePrimitive(PrimitiveType.Cylinder));
            axisLines[1].name = "AxisLineY";
            axisLines[1].GetComponent<Renderer>().material = materials[1];
            axisLines[1].SetActive(false);

            axisLines.Add(GameObject.CreatePrimitive(PrimitiveType.Cylinder));
            axisLines[2].name = "AxisLineZ";
            axisLines[2].GetComponent<Renderer>().material = materials[2];
            axisLines[2].SetActive(false);
        }
        else
        {
            Debug.LogError("請在 Inspector 中設定 3 個材質！");
        }
    }

    /// <summary>
    /// Reads numberDropdown.value directly rather than the argument. It shows the floor dropdown
    /// only for entries 23 and 24, because those are the entries that use it as a count.
    /// </summary>
    private void OnNumberDropdownChanged(int arg0)
    {
        int i = numberDropdown.value;
        if (i == 23 || i == 24)
        {
            floorSlider.gameObject.SetActive(true);
        }
        else
        {
            floorSlider.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the scene from the dropdown choice. The Destroy calls come before Create so that
    /// only the new structure exists when the strategy is chosen below.
    /// </summary>
    private void OnConfirmButtonClick()
    {
        isLiveMessagingVisible = true;
        topText.gameObject.SetActive(true);
        topText.text = "Press [U] to display the user manual.";
        // The history and its undo steps are replaced on every build, so turns from an earlier
        // structure are dropped.
        record = new Stack<string>();
        StepStack = new Stack<Step>();

        poolManager.Destroy();
        managerLink.Destroy();
        linkSpawner.Destroy();
        // Entries 0–13 build through poolManager; 14–18, 20 and 22 through managerLink; 19 and 21
        // through linkSpawner with a count of 1. Entries 23 and 24 use floorSlider.value + 2, so
        // index 3 gives 5. Any other value creates nothing.
        switch (numberDropdown.value)
        {
            case 0:
                poolManager.Create("1.voxel'", -1, -1);
                break;
            case 1:
                poolManager.Create("1.helium", -1, -1);
                break;
            case 2:
                poolManager.Create("1.hydrogen", -1, -1);
                break;
            case 3:
                poolManager.Create("1.oxygen", -1, -1);
                break;
            case 4:
                poolManager.Create("1.nitrogen", -1, -1);
                break;
            case 5:
                poolManager.Create("1.water", -1, -1);
                break;
            case 6:
                poolManager.Create("1.carbon oxide", -1, -1);
                break;
            case 7:
                poolManager.Create("1.phosphoric acid", -1, -1);
                break;
            case 8:
                poolManager.Create("1.glucose", -1, -1);
                break;
            case 9:
                poolManager.Create("1.adenine", -1, -1);
                break;
            case 10:
                poolManager.Create("1.thymine", -1, -1);
                break;
            case 11:
                poolManager.Create("1.cytosine", -1, -1);
                break;
            case 12:
                poolManager.Create("1.guanine", -1, -1);
                break;
            case 13:
                poolManager.Create("1.deoxyribose", -1, -1);
                break;
            case 14:
                managerLink.Create("1.buckminsterfullerene", -1);
                break;
            case 15:
                managerLink.Create("1.ATP", -1);
                break;
            case 16:
                managerLink.Create("1.TTP", -1);
                break;
            case 17:
                managerLink.Create("1.CTP", -1);
                break;
            case 18:
                managerLink.Create("1.GTP", -1);
                break;
            case 19:
                linkSpawner.Create("DNA 2A-2T", 1);
                break;
            case 20:
                managerLink.Create("1.DNA A-T", -1);
                break;
            case 21:
                linkSpawner.Create("DNA 2C-2G", 1);
                break;
            case 22:
                managerLink.Create("1.DNA C-G", -1);
                break;
            case 23:
                linkSpawner.Create("A DNA", floorSlider.value + 2);
                break;
            case 24:
                linkSpawner.Create("B DNA", floorSlider.value + 2);
                break;
        }

        // The first builder with content is chosen, in the order poolManager, managerLink,
        // linkSpawner. If nothing was created, linkSpawner is used as the fallback.
        if (poolManager.Count() > 0)
        {
            strategy = poolManager;
        }
        else if (managerLink.Count() > 0)
        {
            strategy = managerLink;
        }
        else
        {
            strategy = linkSpawner;
        }

        isMenuVisible = false;
        numberDropdown.gameObject.SetActive(false);
        confirmButton.gameObject.SetActive(false);
        floorSlider.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing until the first confirm click sets strategy. Any exception from Execute is
    /// discarded, so the next frame runs again.
    /// </summary>
    private void Update()
    {
        try
        {
            strategy?.Execute();
        }
        catch
        {

        }
    }

    /// <summary>
    /// Centres all three lines on the cube. Entry 0 uses a fixed size of 5, and every other entry
    /// uses the cube's levelnumber.
    /// </summary>
    public void ShowAxisLines(CubePool selectedCube)
    {
        if (selectedCube == null) return;
        Vector3 targetPosition = selectedCube.GetTransformPosition();

        int n = (numberDropdown.value == 0) ? 5 : selectedCube.levelnumber;
        Vector3 thinningScale = new Vector3(n / 10f, n + 1, n / 10f);

        axisLines[0].SetActive(true);
        axisLines[0].transform.localScale = thinningScale;
        axisLines[0].transform.localPosition = targetPosition;
        // Turning 90° about Z lays the cylinder along X. The Y line keeps its creation rotation,
        // and the Z line is turned 90° about X.
        axisLines[0].transform.localRotation = Quaternion.Euler(0, 0, 90);

        axisLines[1].SetActive(true);
        axisLines[1].transform.localScale = thinningScale;
        axisLines[1].transform.localPosition = targetPosition;

        axisLines[2].SetActive(true);
        axisLines[2].transform.localScale = thinningScale;
        axisLines[2].transform.localPosition = targetPosition;
        axisLines[2].transform.localRotation = Quaternion.Euler(90, 0, 0);

        // Showing the lines clears the axis, so a cube needs a ChangeAxisStrategy press before any
        // rotation.
        rotationAxis = Vector3.zero;
    }

    /// <summary>
    /// Returns a changed copy of target; Vector3 is a struct, so the caller must use the return
    /// value. A held left button moves x and z to the point under the cursor, but only over an
    /// object named "Plane", and y is kept. Releasing the button shows the hit point. Otherwise the
    /// wheel moves y by moveSpeed times the wheel axis.
    /// </summary>
    public Vector3 MoveSelected(Vector3 target)
    {
        if (Input.GetMouseButton(0))
        {
            // 滑鼠按鍵經過時持續追蹤
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out RaycastHit hit))
            {
                string objectName = hit.collider.name;
                // Logs on every frame the button is held and a ray hits something.
                Debug.Log($"擊中位置：{hit.point}，存在物件：{objectName}");
                if (objectName == "Plane")
                {
                    target.x = hit.point.x;
                    target.z = hit.point.z;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // 滑鼠按鍵抬起時
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out RaycastHit hit))
            {
                mouseText.text = $"({hit.point.x}, {hit.point.y}, {hit.point.z})";
                // From 10, WaitUpdateRule counts 10, 8, 6, 4, 2 and then 0, so it matches on five
                // calls.
                waitSize = 10;
            }
        }
        else
        {
            // 滑鼠滾輪調整高度
            float scroll = Input.GetAxis("Mouse ScrollWheel");
            if (scroll != 0)
            {
                target.y += moveSpeed * scroll;
                mouseText.text = $"({target.x}, {target.y}, {target.z})";
                waitSize = 10;
            }
        }
        return target;
    }

    /// <summary>
    /// Logs the current rotation and pushes its undo Step. Any axis other than forward or right is
    /// named "up". For IDstring "3", axis forward and angle 45 the entry is "3:forward:45".
    /// </summary>
    public void RecordAngle()
    {
        string axisName = "up";
        if (rotationAxis == Vector3.forward)
        {
            axisName = "forward";
        }
        else if (rotationAxis == Vector3.right)
        {
            axisName = "right";
        }

        // The cast requires the active strategy to derive from IRecordSource; otherwise it throws
        // InvalidCastException.
        IRecordSource source = (IRecordSource)strategy;
        record.Push($"{source.IDstring}:{axisName}:{targetAngle}");
        // The number of colon-separated parts is the nesting depth: 1 gives a pool only, 2 adds
        // its manager, and 3 adds the link. Any other count pushes the text entry but no Step.
        switch (source.IDstring.Split(':').Length)
        {
            case 1:
                ShowRecord(new Step()
                {
                    controllerP = source.RecordPool,
                    doType = StepDoType.rotation,
                    doAxis = rotationAxis,
                    targetAngle = targetAngle
                });
                break;
            case 2:
                ShowRecord(new Step()
                {
                    controllerP = source.RecordPool,
                    controllerM = source.RecordManager,
                    doType = StepDoType.rotation,
                    doAxis = rotationAxis,
                    targetAngle = targetAngle
                });
                break;
            case 3:
                ShowRecord(new Step()
                {
                    controllerP = source.RecordPool,
                    controllerM = source.RecordManager,
                    controllerL = source.RecordLink,
                    doType = StepDoType.rotation,
                    doAxis = rotationAxis,
                    targetAngle = targetAngle
                });
                break;
        }
    }

    /// <summary>
    /// Pushes the step and, while live messaging is on, rewrites the top text. A Stack enumerates
    /// from its last push, so the newest entry appears first.
    /// </summary>
    public void ShowRecord(Step step)
    {
        try
        {
            StepStack.Push(step);
            if (isLiveMessagingVisible)
            {
                topText.text = string.Join('\n', record);
            }
        }
        catch
        {
            return;
        }
    }

    /// <summary>
    /// Hides the lines, clears the coordinate text and the axis, then clears the selection in the
    /// builder that has content. These are checked in the order linkSpawner, managerLink,
    /// poolManager, the reverse of the order used to pick the strategy. The number of null
    /// arguments matches each builder's depth.
    /// </summary>
    public void CancelSelected()
    {
        mouseText.text = "";
        foreach (GameObject axisLine in axisLines)
        {
            axisLine.SetActive(false);
        }
        // As in ShowAxisLines, no rotation can be applied until an axis is picked again.
        rotationAxis = Vector3.zero;
        if (linkSpawner.Count() > 0)
        {
            linkSpawner.ForcedSelect(null, null, null);
        }
        else if (managerLink.Count() > 0)
        {
            managerLink.ForcedSelect(null, null);
        }
        else if (poolManager.Count() > 0)
        {
            poolManager.ForcedSelect(null);
        }
    }

    /// <summary>
    /// Base for the builders that RecordAngle reads. The three dictionaries map colon-separated ids
    /// to objects at each depth, and subclasses set _idstring to the current selection. The getters
    /// return the dictionaries themselves, not copies.
    /// </summary>
    public abstract class IRecordSource : MonoBehaviour
    {
        private Dictionary<string, CubePool> _poolDictionary = new Dictionary<string, CubePool>();
        private Dictionary<string, PoolManager> _managerDictionary = new Dictionary<string, PoolManager>();
        private Dictionary<string, ManagerLink> _linkDictionary = new Dictionary<string, ManagerLink>();
        protected string _idstring;

        public Dictionary<string, CubePool> poolDictionary { get => _poolDictionary; }

        public Dictionary<string, PoolManager> managerDictionary { get => _managerDictionary; }

        public Dictionary<string, ManagerLink> linkDictionary { get => _linkDictionary; }

        public string IDstring { get => _idstring; }

        /// <summary>
        /// The full id is the pool key. A missing key or a null id is thrown as a plain
        /// System.Exception, as in the two properties below.
        /// </summary>
        public CubePool RecordPool
        {
            get
            {
                try
                {
                    return _poolDictionary[_idstring];
                }
                catch
                {
                    throw new System.Exception();
                }
            }
        }

        public PoolManager RecordManager
        {
            get
            {
                try
                {
                    string[] ids = _idstring.Split(':');
                    int i1 = ids.Length;
                    // Drops the last part: for "a:b:c" the key is "a:b", and for "a:b" it is "a".
                    // A one-part id gives null.
                    return (i1 > 1) ? _managerDictionary[string.Join(":", ids, 0, i1 - 1)] : null;
                }
                catch
                {
                    throw new System.Exception();
                }
            }
        }

        public ManagerLink RecordLink
        {
            get
            {
                try
                {
                    string[] ids = _idstring.Split(':');
                    // Only three-part ids have a link, and its key is the first part: "a:b:c"
                    // gives linkDictionary["a"].
                    return (ids.Length > 2) ? _linkDictionary[ids[0]] : null;
                }
                catch
                {
                    throw new System.Exception();
                }
            }
        }
    }

    /// <summary>
    /// Implemented by the builders for their per-frame work, and by small actions such as
    /// ChangeAxisStrategy.
    /// </summary>
    public interface IStrategy
    {
        public void Execute();
    }

    /// <summary>
    /// Runs its action once on the frame the key goes down and reports a match for that frame.
    /// </summary>
    public class DownUpdateRule : IUpdateRule
    {
        private IStrategy _execute;
        private KeyCode _code;

        public DownUpdateRule(IStrategy execute, KeyCode code)
        {
            _execute = execute;
            _code = code;
        }

        public bool IsMatch()
        {
            if (Input.GetKeyDown(_code))
            {
                _execute.Execute();
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Cycles the rotation axis forward (Z line), then right (X line), then up (Y line), then back
    /// to forward. From zero or up the first press picks forward. Only the line for the new axis
    /// stays visible.
    /// </summary>
    public class ChangeAxisStrategy : IStrategy
    {
        private CubeSpawner _cs;

        public ChangeAxisStrategy(CubeSpawner cs)
        {
            _cs = cs;
        }

        public void Execute()
        {
            string lineName = "";
            if (_cs.rotationAxis == Vector3.forward)
            {
                lineName = "AxisLineX";
                _cs.rotationAxis = Vector3.right;
            }
            else if (_cs.rotationAxis == Vector3.right)
            {
                lineName = "AxisLineY";
                _cs.rotationAxis = Vector3.up;
            }
            else
            {
                lineName = "AxisLineZ";
                _cs.rotationAxis = Vector3.forward;
            }
            foreach (GameObject axisLine in _cs.axisLines)
            {
                axisLine.SetActive(axisLine.name == lineName);
            }
        }
    }

    public interface IUpdateRule
    {
        public bool IsMatch();
    }

    /// <summary>
    /// Reports a match while the waitSize countdown is above zero, and takes 2 from it on each
    /// call.
    /// </summary>
    public class WaitUpdateRule : IUpdateRule
    {
        private CubeSpawner _cs;
        private System.Func<CubePool> _selectedCube;

        public WaitUpdateRule(CubeSpawner cs, System.Func<CubePool> selectedCube = null)
        {
            _cs = cs;
            _selectedCube = selectedCube;
        }

        public bool IsMatch()
        {
            if (_cs.waitSize > 0)
            {
                if (_cs.waitSize == 9)
                {
                    _cs.waitSize--;
                    _cs.ShowAxisLines(_selectedCube?.Invoke());
                }
                _cs.waitSize -= 2;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Shows the lock icon while any builder has LOCK set. It always returns false, so it never
    /// reports a match.
    /// </summary>
    public class LockUpdateRule : IUpdateRule
    {
        private CubeSpawner _cs;

        public LockUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            _cs.lockSignal.gameObject.SetActive(_cs.poolManager.LOCK || _cs.managerLink.LOCK || _cs.linkSpawner.LOCK);
            return false;
        }
    }

    /// <summary>
    /// Runs the rotation action while both an angle and an axis are set. When the axis is cleared
    /// (for example by CancelSelected) it resets the angle to 0, so a stale ±45 cannot run once an
    /// axis is chosen again.
    /// </summary>
    public class LineRotationUpdateRule : IUpdateRule
    {
        private CubeSpawner _cs;
        private IStrategy _execute;

        public LineRotationUpdateRule(CubeSpawner cs, IStrategy execute)
        {
            _cs = cs;
            _execute = execute;
        }

        public bool IsMatch()
        {
            if (_cs.targetAngle != 0 && _cs.rotationAxis != Vector3.zero)
            {
                _execute.Execute();
                return true;
            }
            else
            {
                _cs.targetAngle = 0;
            }
            return false;
        }
    }

    /// <summary>
    /// Escape or a right click cancels the current selection.
    /// </summary>
    public class Escape_DownUpdateRule : IUpdateRule
    {
        private CubeSpawner _cs;

        public Escape_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(1))
            {
                _cs.CancelSelected();
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// P clears the selection and toggles the build menu. The log panel takes the opposite state of
    /// the menu, and the manual is closed. The floor dropdown reappears only when the menu opens on
    /// entry 23 or 24, the same rule OnNumberDropdownChanged uses.
    /// </summary>
    public class P_DownUpdateRule : IUpdateRule
    {
        private CubeSpawner _cs;

        public P_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            if (Input.GetKeyDown(KeyCode.P))
            {
                _cs.CancelSelected();
                _cs.isMenuVisible = !_cs.isMenuVisible;
                _cs.numberDropdown.gameObject.SetActive(_cs.isMenuVisible);
                _cs.confirmButton.gameObject.SetActive(_cs.isMenuVisible);
                _cs.floorSlider.gameObject.SetActive(false);

                _cs.isLiveMessagingVisible = !_cs.isMenuVisible;
                _cs.topText.gameObject.SetActive(_cs.isLiveMessagingVisible);

                _cs.isUserMenuVisible = false;
                _cs.userText.gameObject.SetActive(_cs.isUserMenuVisible);

                if (_cs.isMenuVisible)
                {
                    int i = _cs.numberDropdown.value;
                    if (i == 23 || i == 24)
                    {
                        _cs.floorSlider.gameObject.SetActive(true);
                    }
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// U toggles the manual, sets the log panel to its opposite, and closes the menu.
    /// </summary>
    public class U_DownUpdateRule : IUpdateRule
    {
        private CubeSpawner _cs;

        public U_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            if (Input.GetKeyDown(KeyCode.U))
            {
                _cs.isUserMenuVisible = !_cs.isUserMenuVisible;
                _cs.userText.gameObject.SetActive(_cs.isUserMenuVisible);

                _cs.isLiveMessagingVisible = !_cs.isUserMenuVisible;
                _cs.topText.gameObject.SetActive(_cs.isLiveMessagingVisible);

                _cs.isMenuVisible = false;
                _cs.numberDropdown.gameObject.SetActive(_cs.isMenuVisible);
                _cs.confirmButton.gameObject.SetActive(_cs.isMenuVisible);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// R toggles the log panel and refreshes its text only when the log has entries, so an empty
    /// log leaves the hint line in place.
    /// </summary>
    public class R_DownUpdateRule : IUpdateRule
    {
        private CubeSpawner _cs;

        public R_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                _cs.isLiveMessagingVisible = !_cs.isLiveMessagingVisible;
                _cs.topText.gameObject.SetActive(_cs.isLiveMessagingVisible);

                if (_cs.isLiveMessagingVisible && _cs.record.Count > 0)
                {
                    _cs.topText.text = string.Join('\n', _cs.record);
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Keypad plus or minus sets a ±45° turn and logs it, but only once an axis is chosen.
    /// </summary>
    public class Rotation_DownUpdateRule : IUpdateRule
    {
        private CubeSpawner _cs;

        public Rotation_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            if (_cs.rotationAxis != Vector3.zero)
            {
                if (Input.GetKeyDown(KeyCode.KeypadPlus))
                {
                    _cs.targetAngle = 45;
                    _cs.RecordAngle();
                    return true;
                }
                else if (Input.GetKeyDown(KeyCode.KeypadMinus))
                {
                    _cs.targetAngle = -45;
                    _cs.RecordAngle();
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Reads the wheel and the arrow keys for the camera and always reports a match. Only one arrow
    /// key counts per frame, checked in the order left, right, up, down. Each gives ±3, which
    /// changes yaw or pitch by 0.6° per frame.
    /// </summary>
    public class EndUpdateRule : IUpdateRule
    {
        private CubeSpawner _cs;

        public EndUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            float scroll = Input.mouseScrollDelta.y;
            float moveh = 0, movev = 0;
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                moveh = -3f;
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                moveh = 3f;
            }
            else if (Input.GetKey(KeyCode.UpArrow))
            {
                movev = -3f;
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                movev = 3f;
            }

            // The camera is moved only when there is input, so idle frames leave it unchanged.
            if (scroll != 0 || moveh != 0 || movev != 0)
            {
                _cs.MoveCamera(scroll, moveh, movev);
            }
            return true;
        }
    }
}
