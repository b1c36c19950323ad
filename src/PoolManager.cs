/*
 * Builds and drives a group of CubePool blocks. Create instantiates one block per entry listed for
 * the chosen name and lays the blocks out in rows. Strategy assembles an ordered list of input
 * rules, and Execute, run once per call, draws every block and hands control to the first rule
 * that matches. The rules act back on the group through shared state held here: the selection,
 * LOCK, STOP and the TargetAngles queue. Reaction moves blocks to fixed offsets, queues
 * self-rotations that a rule plays out over later calls, and sets LOCK so later moves and turns
 * carry the whole group. Create and Strategy must run before Execute.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

/// <summary>
/// 使用替代物件的列表管理多個分子單位。
/// </summary>
public class PoolManager : CubeSpawner.IRecordSource, CubeSpawner.IStrategy
{
    /// <summary>
    /// 命令串列。
    /// </summary>
    List<CubeSpawner.IUpdateRule> _rules;

    /// <summary>
    /// 池物件的串列，用於管理多個池物件。
    /// </summary>
    private List<CubePool> pools;
    /// <summary>
    /// Maps each block's cubeIDs set to that block. HashSet does not override equality, so keys
    /// match by reference and a name cannot be looked up directly; GetElementByName scans every
    /// entry instead. Create replaces it with a new dictionary and fills it in every case except
    /// "voxel'", whose blocks are only added to pools.
    /// </summary>
    public Dictionary<HashSet<string>, CubePool> IDsCubePool;

    /// <summary>
    /// 池管理物件的Prefab。
    /// </summary>
    public GameObject objectPoolPrefab;

    /// <summary>
    /// 停止。
    /// </summary>
    private bool _stop;

    /// <summary>
    /// 鎖定工作。
    /// </summary>
    public bool LOCK;

    /// <summary>
    /// 選取的池物件。
    /// </summary>
    private CubePool selectedCE;

    /// <summary>
    /// 等級的值，用於控制池物件的生成。
    /// </summary>
    private int _level;
    /// <summary>
    /// Height row passed to Create. -1 selects the mode in which Reaction destroys and rebuilds the
    /// group before placing it, and PoolPosition then uses height 0.
    /// </summary>
    private int _levelH;
    /// <summary>
    /// Position in pools of the block GetNext returns next. Create resets it to 0, and GetNext
    /// wraps it back to 0 once it reaches the pool count.
    /// </summary>
    private int _index;

    /// <summary>
    /// 池管理器的名稱。
    /// </summary>
    private string _name = "1.helium";

    /// <summary>
    /// Builds the ordered rule list that Execute walks on each call; the first rule whose IsMatch
    /// returns true ends the walk, so list order is priority. Each rule keeps the given CubeSpawner
    /// and works on cs.poolManager, not directly on this object. Must run before Execute, which
    /// iterates _rules without a null check.
    /// </summary>
    public void Strategy(CubeSpawner cs)
    {
        // A new list on each call, so calling Strategy again replaces the earlier rules instead of
        // appending to them.
        _rules = new List<CubeSpawner.IUpdateRule>();

        // The lambda reads SelectedPool each time the rule evaluates it, so the rule sees the
        // current selection rather than the one present at setup.
        _rules.Add(new CubeSpawner.WaitUpdateRule(cs, () => SelectedPool));
        _rules.Add(new CubeSpawner.LockUpdateRule(cs));
        // LineRotationStrategy is handed to LineRotationUpdateRule as the step it runs; each run
        // turns by one degree and moves the CubeSpawner's targetAngle one degree toward zero.
        _rules.Add(new CubeSpawner.LineRotationUpdateRule(cs, new LineRotationStrategy(cs)));
        // Placed ahead of every key, mouse and move rule: while TargetAngles holds entries this
        // rule matches on each call it is reached, so those later rules get no turn until the
        // queue drains.
        _rules.Add(new ForReactionUpdateRule(cs));

        // Single-key rules follow. A key press is taken by whichever matching rule comes first, so
        // two keys pressed in the same call are not both handled.
        _rules.Add(new CubeSpawner.P_DownUpdateRule(cs));
        _rules.Add(new CubeSpawner.U_DownUpdateRule(cs));
        _rules.Add(new CubeSpawner.R_DownUpdateRule(cs));
        _rules.Add(new CubeSpawner.Escape_DownUpdateRule(cs));
        _rules.Add(new Return_DownUpdateRule(cs));
        // The three DownUpdateRule entries each pair a strategy with a key; the nested strategies
        // below toggle LOCK (D), toggle STOP (Space) and step the selection (N).
        _rules.Add(new CubeSpawner.DownUpdateRule(new D_DownStrategy(cs), KeyCode.D));
        _rules.Add(new CubeSpawner.DownUpdateRule(new Space_DownStrategy(cs), KeyCode.Space));
        _rules.Add(new CubeSpawner.DownUpdateRule(new N_DownStrategy(cs), KeyCode.N));
        // A middle mouse click picks the fulcrum block under the cursor; sitting before the
        // movement rules, a click ends the walk before any movement is tried.
        _rules.Add(new FindFulcrumUpdateRule(cs));
        // The A rule only acts with a selection; the axis change itself belongs to the
        // ChangeAxisStrategy passed in.
        _rules.Add(new A_DownUpdateRule(cs, new CubeSpawner.ChangeAxisStrategy(cs)));
        _rules.Add(new CubeSpawner.Rotation_DownUpdateRule(cs));
        _rules.Add(new I_DownUpdateRule(cs));
        _rules.Add(new W_DownUpdateRule(cs));
        // MoveUpdateRule matches only when MoveSelected yields a changed position, so in calls
        // with no movement the walk continues to the size and B rules.
        _rules.Add(new MoveUpdateRule(cs));
        _rules.Add(new Size_DownUpdateRule(cs));
        _rules.Add(new B_DownUpdateRule(cs));

        // Last in the list, so it is reached only when no rule before it matched.
        _rules.Add(new CubeSpawner.EndUpdateRule(cs));
    }

    /// <summary>
    /// 繪製池物件，記錄選取的池物件，並執行第一個符合的命令。
    /// </summary>
    public void Execute()
    {
        // Every block is drawn on every call, before any rule runs and whichever rule later ends
        // the walk.
        Draw();
        if (SelectedPool != null)
        {
            // Keeps the selection's ID in _idstring and registers the block under that ID in
            // poolDictionary; a later block with the same ID replaces the earlier entry.
            _idstring = SelectedPool.ID;
            poolDictionary[_idstring] = SelectedPool;
        }
        else
        {
            // With no selection _idstring becomes empty and poolDictionary is left unchanged.
            _idstring = "";
        }
        // Rules are tried in the order Strategy added them. For the rules in this class, IsMatch
        // both tests and performs the action, and the walk stops at the first one that returns
        // true.
        foreach (CubeSpawner.IUpdateRule rule in _rules)
        {
            if (rule.IsMatch())
            {
                return;
            }
        }
    }

    /// <summary>
    /// Advances a line rotation by one degree. The whole group under LOCK, or only the selected
    /// block without it, turns one degree, and the CubeSpawner's targetAngle moves one degree
    /// toward zero.
    /// </summary>
    private class LineRotationStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;

        public LineRotationStrategy(CubeSpawner cs)
        {
            _cs = cs;
        }

        public void Execute()
        {
            // Step size in degrees. With targetAngle = -3, three calls turn by +1 each and leave
            // targetAngle at -2, -1 and then 0.
            int angle = 1;
            // The turn has the opposite sign of the remaining targetAngle. RotatePosition ignores
            // the call when nothing is selected, yet targetAngle still moves on the next line.
            _cs.poolManager.RotatePosition(_cs.rotationAxis, _cs.targetAngle < 0 ? angle : -angle);
            // A targetAngle of exactly 0 takes the second branch and becomes -1.
            _cs.targetAngle += _cs.targetAngle < 0 ? angle : -angle ;
        }
    }
    
    /// <summary>
    /// Plays out the self-rotations queued in TargetAngles, one entry per call, starting with the
    /// last one added. It matches while any entry remains, which holds back later rules, and sets
    /// waitSize to 10 each time.
    /// </summary>
    private class ForReactionUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public ForReactionUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            PoolManager poolManager = _cs.poolManager;
            // Only the last entry is worked on, so entries run in reverse of the order they were
            // added; an earlier entry waits until the later one reaches zero and is removed.
            int countTC = poolManager.TargetAngles.Count;

            if (countTC > 0)
            {
                RotateToTargetAngle(poolManager, countTC-1);
                _cs.waitSize = 10;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Turns the block of entry i and counts its remaining angle down. The net turn always
        /// equals minus the stored angle: onestep entries take it at once, the others in 3-degree
        /// steps.
        /// </summary>
        void RotateToTargetAngle(PoolManager m, int i)
        {
            SelfRotate tc = m.TargetAngles[i];
            // A onestep entry applies the whole correction and zeroes its angle, so it is removed
            // in this same call.
            if (tc.onestep)
            {
                tc.key.RotateAngle(tc.axis, -tc.angle);
                tc.angle = 0;
            }
            else
            {
                // Stepped entries move 3 degrees toward zero per call and turn the block by the
                // opposite sign. From angle = 90 this takes 30 calls: 90, 87, ..., 3, 0. The angle
                // lands exactly on 0 only when it is a multiple of 3, as every stepped angle
                // queued in this class is (45, 90 or 180).
                if (tc.angle < 0)
                {
                    tc.key.RotateAngle(tc.axis, 3);
                    tc.angle += 3;
                }
                else if (tc.angle > 0)
                {
                    tc.key.RotateAngle(tc.axis, -3);
                    tc.angle -= 3;
                }
            }
            // A finished entry is removed; an entry queued with angle 0 is removed on its first
            // call.
            if (tc.angle == 0)
            {
                m.TargetAngles.RemoveAt(i);
                // i is the last index, so i == 0 means the queue has just become empty. STOP is
                // then cleared on the manager and, through its setter, on every block.
                if (i == 0)
                {
                    m.STOP = false;
                }
            }
        }
    }

    /// <summary>
    /// The middle mouse button picks a fulcrum. A ray from the main camera through the cursor hits
    /// a collider, and the block whose cubeIDs contain that collider's name becomes the
    /// CubeSpawner's fulcrum.
    /// </summary>
    private class FindFulcrumUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public FindFulcrumUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            if (Input.GetMouseButtonDown(2))
            {
                // Cleared first, so a miss, or a hit on an object no block claims, leaves no
                // fulcrum rather than the previous one.
                _cs.fulcrum = null;
                RaycastHit hit;
                // Camera.main must exist, and the ray can only hit objects that carry colliders.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    string hittedObjectName = hit.collider.name;
                    Debug.Log($"擊中位置：{hit.point}，存在物件：{hittedObjectName}");
                    // The collider name is matched against every block's cubeIDs set. The first
                    // block containing it wins, and null results when none does.
                    _cs.fulcrum = _cs.poolManager.GetElementByName(hittedObjectName);
                    if (_cs.fulcrum != null)
                    {
                        Vector3 pos = _cs.fulcrum.GetTransformPosition();
                        Debug.Log($"({pos.x}, {pos.y}, {pos.z})");
                    }
                }
                else
                {
                    Debug.Log("沒有擊中任何物件。");
                }
                // The click is consumed whether or not anything was hit, so no later rule runs in
                // this call.
                return true;
            }
            return false;
        }
    }
    
    /// <summary>
    /// Steps the selection to the next block in pools, wrapping at the end, and redraws the axis
    /// lines for the new selection.
    /// </summary>
    private class N_DownStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;

        public N_DownStrategy(CubeSpawner cs)
        {
            _cs = cs;
        }

        public void Execute()
        {
            // Clears mouseText before the selection changes.
            _cs.mouseText.text = "";
            _cs.poolManager.GetNext();
            // GetNext leaves the selection as it was on an empty group, and ShowAxisLines then
            // gets whatever SelectedPool holds, which may be null.
            _cs.ShowAxisLines(_cs.poolManager.SelectedPool);
        }
    }

    /// <summary>
    /// Runs the injected strategy on A. Without a selection the key falls through to later rules.
    /// </summary>
    private class A_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;
        private CubeSpawner.IStrategy _execute;

        public A_DownUpdateRule(CubeSpawner cs, CubeSpawner.IStrategy execute)
        {
            _cs = cs;
            _execute = execute;
        }

        public bool IsMatch()
        {
            // Both the key and a selection are required; otherwise the rule returns false.
            if (Input.GetKeyDown(KeyCode.A) && _cs.poolManager.SelectedPool != null)
            {
                _execute.Execute();
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Enter triggers Reaction while LOCK is clear.
    /// </summary>
    private class Return_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public Return_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            // The LOCK test matches Reaction's own, so once a reaction has locked the group, Enter
            // is no longer consumed here.
            if (Input.GetKeyDown(KeyCode.Return) && !_cs.poolManager.LOCK)
            {
                // Reaction does nothing for a group of fewer than two blocks, yet the rule still
                // matches and sets waitSize.
                _cs.poolManager.Reaction();
                // With the first dropdown entry chosen, the selection is cancelled after the
                // reaction.
                if (_cs.numberDropdown.value == 0)
                {
                    _cs.CancelSelected();
                }
                _cs.waitSize = 10;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Toggles STOP on Space; the STOP setter pushes the new value to every block.
    /// </summary>
    private class Space_DownStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;
        public Space_DownStrategy(CubeSpawner cs)
        {
            _cs = cs;
        }

        public void Execute()
        {
            // Flipping the manager flag also reaches every block through the setter.
            _cs.poolManager.STOP = !_cs.poolManager.STOP;
            _cs.waitSize = 10;
        }
    }

    /// <summary>
    /// Keypad plus and minus grow or shrink the selected block through ChangeLevel, only while LOCK
    /// is clear. With neither key down the rule does not match, even with a selection.
    /// </summary>
    private class Size_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public Size_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            // Without a selection, or under LOCK, the size keys fall through to later rules.
            if(_cs.poolManager.SelectedPool != null && !_cs.poolManager.LOCK)
            {
                if (Input.GetKeyDown(KeyCode.KeypadPlus))
                {
                    _cs.poolManager.ChangeLevel(1);
                    // waitSize is set to 9 here, where the other rules use 10.
                    _cs.waitSize = 9;
                    return true;
                }
                if (Input.GetKeyDown(KeyCode.KeypadMinus))
                {
                    _cs.poolManager.ChangeLevel(-1);
                    _cs.waitSize = 9;
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// On I, while LOCK is set, mirrors the group about the selected block along the current
    /// rotation axis, then records the step so B can undo it.
    /// </summary>
    private class I_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public I_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            // A zero rotation axis has no mirror plane, and Mirroring does nothing while LOCK is
            // clear, so the rule does not match then.
            if (Input.GetKeyDown(KeyCode.I) && _cs.poolManager.SelectedPool != null && _cs.rotationAxis != Vector3.zero && _cs.poolManager.LOCK)
            {
                // stepName labels the axis in the record line. Any axis other than forward or
                // right, including down or back, is written as "up".
                string stepName = "up";
                if (_cs.rotationAxis == Vector3.forward) stepName = "forward";
                else if (_cs.rotationAxis == Vector3.right) stepName = "right";

                // Mirrors every block about the selection. The CubeSpawner's rotationAxis is
                // passed unchanged and is also stored in the Step, so B can call Mirroring with
                // the same axis.
                _cs.poolManager.Mirroring(_cs.poolManager.SelectedPool, _cs.rotationAxis);
                // Builds the record line. For example, with IDstring "1.H" and Vector3.right, it
                // reads "1.H:right:mirroring" followed by a newline.
                _cs.record.Push( _cs.poolManager.IDstring + ":" + stepName + ":mirroring\n");
                // The Step keeps the block from RecordPool, the mirroring type and the axis, which
                // B_DownUpdateRule reads back.
                _cs.ShowRecord(new CubeSpawner.Step() { controllerP = _cs.poolManager.RecordPool, doType = CubeSpawner.StepDoType.mirroring, doAxis = _cs.rotationAxis });
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// On W with a selection, records the selected block's current position without moving
    /// anything, so a later B can move the block back there.
    /// </summary>
    private class W_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public W_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            if (Input.GetKeyDown(KeyCode.W) && _cs.poolManager.SelectedPool != null)
            {
                Vector3 pos = _cs.poolManager.SelectedPool.GetTransformPosition();
                // Record line, for example "1.H:(5, 0, 25)" for a block at (5, 0, 25); unlike the
                // mirroring line it has no trailing newline.
                _cs.record.Push(string.Format("{0}:({1}, {2}, {3})", _cs.poolManager.IDstring, pos.x, pos.y, pos.z));
                // targetPosition is the position just read and controllerP the block from
                // RecordPool; B later moves controllerP back to targetPosition.
                _cs.ShowRecord(new CubeSpawner.Step() { controllerP = _cs.poolManager.RecordPool, doType = CubeSpawner.StepDoType.position, targetPosition = pos });
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Toggles LOCK on D. With LOCK set, moves, turns and mirroring act on the whole group, while
    /// Reaction, Enter and the size keys are blocked.
    /// </summary>
    private class D_DownStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;
        public D_DownStrategy(CubeSpawner cs)
        {
            _cs = cs;
        }

        public void Execute()
        {
            _cs.poolManager.LOCK = !_cs.poolManager.LOCK;
        }
    }


    /// <summary>
    /// On B, undoes the most recent recorded step and drops its record line. This needs a selected
    /// block, even though the step carries its own target block, and is ignored with no step.
    /// </summary>
    private class B_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public B_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            // StepStack and record are popped together, one entry each, so the two stacks stay in
            // step only while each Step comes with exactly one record line.
            if (Input.GetKeyDown(KeyCode.B) && _cs.poolManager.SelectedPool != null && _cs.StepStack.Count > 0)
            {
                CubeSpawner.Step step = _cs.StepStack.Pop();
                switch (step.doType)
                {
                    case CubeSpawner.StepDoType.mirroring:
                        // Calls Mirroring again with the recorded block and axis. Mirroring acts
                        // only under LOCK, and it uses the recorded block even if a different
                        // block is selected now.
                        _cs.poolManager.Mirroring(step.controllerP, step.doAxis);
                        break;

                    case CubeSpawner.StepDoType.position:
                        // Moves the recorded block by the difference between its recorded and
                        // current positions. For example, recorded (0, 0, 25) and now at (10, 0,
                        // 25) gives a delta of (-10, 0, 0).
                        Vector3 pos = step.controllerP.GetTransformPosition();
                        // Calls the block's own PositionTarget rather than the manager's, so only
                        // that block moves, even under LOCK.
                        step.controllerP.PositionTarget(step.targetPosition - pos);
                        // The axis lines follow the block that moved, which may not be the
                        // selection.
                        _cs.ShowAxisLines(step.controllerP);
                        break;
                    case CubeSpawner.StepDoType.rotation:
                        // The turn went by the opposite sign of the stored angle, so turning by the
                        // stored angle about the same axis undoes it.
                        step.controllerP.RotateAngle(step.doAxis, step.targetAngle);
                        break;
                }
                // The record line is dropped only after the step has been undone; topText is
                // refreshed only while isLiveMessagingVisible is set.
                _cs.record.Pop();
                if (_cs.isLiveMessagingVisible)
                {
                    // Rebuilds topText from every remaining record entry, joined by newlines.
                    _cs.topText.text = string.Join('\n', _cs.record);
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Moves the selected block, or the whole group under LOCK, to the position MoveSelected
    /// derives from the selection's current position.
    /// </summary>
    private class MoveUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public MoveUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            if (_cs.poolManager.SelectedPool != null)
            {
                Vector3 p = _cs.poolManager.SelectedPool.GetTransformPosition();
                // MoveSelected receives the current position and returns the new one; an unchanged
                // result means no movement in this call.
                Vector3 targetPosition = _cs.MoveSelected(p);

                // Returning false here lets Size_DownUpdateRule and B_DownUpdateRule, which come
                // after, still run in a call without movement.
                if (targetPosition == p)
                {
                    return false;
                }
                // 然後更新 SelectedPool 的目標位置
                _cs.poolManager.PositionTarget(targetPosition - p,null);
                // The axis lines are redrawn at the new position.
                _cs.ShowAxisLines(_cs.poolManager.SelectedPool);
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 用於存儲自轉目標角度的內部類。
    /// </summary>
    public class SelfRotate
    {
        /// <summary>
        /// 修改乘零件的Key。
        /// </summary>
        public CubePool key;

        /// <summary>
        /// 對應轉動Key角度修改的軸。
        /// </summary>
        public Vector3 axis;

        /// <summary>
        /// 對應轉動Key角度修改的軸的角度修正值。
        /// </summary>
        public int angle;

        /// <summary>
        /// true時一次轉到位。
        /// </summary>
        public bool onestep;

        /// <summary>
        /// 實作對稱運算。
        /// </summary>
        public bool domirroring;
    }

    /// <summary>
    /// 用於存儲自轉目標角度的串列。
    /// </summary>
    public List<SelfRotate> TargetAngles = new List<SelfRotate>();
    /// <summary>
    /// Returns the name given to Create, "1.helium" by default; only the text between the first and
    /// second '.' selects the layout.
    /// </summary>
    public string Name
    {
        get
        {
            return _name;
        }
    }
    
    /// <summary>
    /// Returns the live list, not a copy. It is null before Create, and callers who add or remove
    /// blocks change what Draw, GetNext and Reaction see.
    /// </summary>
    public List<CubePool> POOLS
    {
        get
        {
            return pools;
        }
    }

    /// <summary>
    /// 可顯示、不主動運作旋轉等功能指令(狀態)。
    /// True == STOP。
    /// 控制入口。
    /// </summary>
    public bool STOP
    {
        get
        {
            return _stop;
        }
        // Stores the flag and copies it to every block. The loop is skipped while the group is
        // null or empty, so setting STOP before Create only records the value.
        set
        {
            _stop = value;
            if (pools != null && pools.Count > 0)
            {
                foreach (CubePool pool in this.pools)
                {
                    pool.STOP = _stop;
                }
            }

        }
    }

    /// <summary>
    /// 外部調整編組使用的
    /// </summary>
    public CubePool SelectedPool
    {
        // Set by GetNext, ForcedSelect and ChangeLevel, and cleared by Destroy.
        get
        {
            return selectedCE;
        }
    }

    /// <summary>
    /// 強制指定selectedCE的值。
    /// 用於指定反應中心，使其他零件圍繞反應指標旋轉。
    /// selectedp。
    /// </summary>
    /// <param name="center">(CubePool)center是要指定的池物件。<br></param>
    public void ForcedSelect(CubePool center = null)
    {
        // Replaces the selection without checking that center belongs to pools; calling with no
        // argument clears it. _index is left as it is, so GetNext carries on from its own
        // position.
        selectedCE = center;
    }

    /// <summary>
    /// 創建分子池。
    /// 初始化池管理器的參數和設置池物件。
    /// </summary>
    /// <param name="name">池管理器的名稱</param>
    /// <param name="level">池管理器的等級</param>
    public void Create(string name, int level = -1, int levelH = -1)
    {
        // Create does not destroy blocks from an earlier call; Reaction calls Destroy before
        // calling it again.
        this._name = name;
        this._level = level;
        this._levelH = levelH;
        // The selection cycle restarts at the first block.
        _index = 0;
        // Both collections are replaced, not cleared.
        this.pools = new List<CubePool>();
        IDsCubePool = new();

        // The layout key is the text after the first '.', so "1.water" gives "water". A name with
        // no '.' throws IndexOutOfRangeException here.
        string cname = name.Split('.')[1];
        // Each case instantiates objectPoolPrefab once per block, calls Create on its CubePool and
        // adds it to pools. The blocks are added group by group, which fixes their order in
        // GetNext's cycle. A key no case matches leaves the group empty.
        switch (cname)
        {
            // Four blocks in a row along x at -35, -15, 5 and 25 (i * 20 - 35), plus three queued
            // 45-degree turns. ForReactionUpdateRule plays those turns starting from the last
            // added, on pools[3], and works backwards.
            case "voxel'":
                int i;
                CubePool pool;
                for (i = 0; i < 4; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create(i.ToString(), "0", 0, 0, ' ', 0, new(i * 20 - 35, 0, 0), false);
                    this.pools.Add(pool);
                }
                this.TargetAngles.Add(new SelfRotate() { key = pools[1], axis = Vector3.up, angle = 45 });
                this.TargetAngles.Add(new SelfRotate() { key = pools[2], axis = Vector3.right, angle = 45 });
                this.TargetAngles.Add(new SelfRotate() { key = pools[3], axis = Vector3.forward, angle = 45 });
                break;
            // A single block, so Reaction, which needs at least two, never acts on this group.
            case "helium":
                CubePool element = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                // level > -1 tells the block whether a level was given; with the default -1 it is
                // false.
                element.Create("He", "2", 0, 1, 's', 1, PoolPosition(0,1,0,level,levelH), level > -1);
                this.pools.Add(element);
                IDsCubePool[element.cubeIDs] = element;
                break;
            // Two blocks with IDs "1.H" and "2.H" side by side in row 0; Reaction later finds them
            // through pool.ID under those names.
            case "hydrogen":
                for (i = 0; i < 2; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 1, PoolPosition(i, 2, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                break;
            case "oxygen":
                for (i = 0; i < 2; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".O", "2, 6", 2, 2, 'p', 2, PoolPosition(i, 2, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                break;
            case "nitrogen":
                for (i = 0; i < 2; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".N", "2, 5", 3, 1, 'p', 2, PoolPosition(i, 2, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                break;
            // Two blocks in row 0, plus one more on its own row.
            case "water":
                for (i = 0; i < 2; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 2, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                CubePool pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                // A lone atom of a group uses PoolPosition with i = 0 and n = 1, which centers it at
                // x = 0. Its row index j = 1 places it on a different z row from the atoms of row 0.
                pool2.Create("1.O", "2, 6", 2, 2, 'p', 3, PoolPosition(0, 1, 1, level, levelH), level > -1);
                this.pools.Add(pool2);
                IDsCubePool[pool2.cubeIDs] = pool2;
                break;
            // The two O blocks sit in row 0, and the single C block, centred by n = 1, sits in row
            // 1.
            case "carbon oxide":
                for (i = 0; i < 2; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".O", "2, 6", 2, 2, 'p', 2, PoolPosition(i, 2, 0, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                pool.Create("1.C", "2, 4", 4, 0, 'p', 2, PoolPosition(0, 1, 1, level, levelH), level > -1);
                this.pools.Add(pool);
                IDsCubePool[pool.cubeIDs] = pool;
                break;
            // Three rows: three H blocks in row 0, four O blocks in row 1 and a single P block in
            // row 2. With the default level and levelH, these rows lie at z = -25, -35 and -15.
            case "phosphoric acid":
                for (i = 0; i < 3; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 3, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 4; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".O", "2, 6", 2, 2, 'p', 3, PoolPosition(i, 4, 1, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                pool2.Create("1.P", "2, 8, 5", 3, 1, 'p', 3, PoolPosition(0, 1, 2, level, levelH), level > -1);
                this.pools.Add(pool2);
                IDsCubePool[pool2.cubeIDs] = pool2;
                break;
            // A variant without H blocks: three O blocks in row 0 and one P block in row 1.
            case "phosphoric acid'":
                for (i = 0; i < 3; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".O", "2, 6", 2, 2, 'p', 3, PoolPosition(i, 3, 0, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                pool.Create("1.P", "2, 8, 5", 3, 1, 'p', 3, PoolPosition(0, 1, 1, level, levelH), level > -1);
                this.pools.Add(pool);
                IDsCubePool[pool.cubeIDs] = pool;
                break;
            // Four H, nine O and three P blocks, one row per kind; the ID numbers restart at 1 for
            // each kind.
            case "phosphoric acid3":
                for (i = 0; i < 4; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 4, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 9; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".O", "2, 6", 2, 2, 'p', 3, PoolPosition(i, 9, 1, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                for (i = 0; i < 3; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".P", "2, 8, 5", 3, 1, 'p', 3, PoolPosition(i, 3, 2, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                break;
            // Twelve H blocks span x from -55 to 55 in row 0 (d = 55, step 10), with six O blocks
            // in row 1 and six C blocks in row 2.
            case "glucose":
                for (i = 0; i < 12; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 12, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 6; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".O", "2, 6", 2, 2, 'p', 3, PoolPosition(i, 6, 1, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                for (i = 0; i < 6; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 6, 2, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                break;
            // Five blocks of each of three kinds, one kind per row.
            case "adenine":
                for (i = 0; i < 5; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 5, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 5; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".N", "2, 5", 3, 1, 'p', 3, PoolPosition(i, 5, 1, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                for (i = 0; i < 5; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 5, 2, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                break;
            // Both primed names share this layout, with the kinds in rows 1, 2 and 0 instead of 0,
            // 1 and 2; Reaction then treats the two names differently.
            case "adenine'":
            case "adenine''":
                for (i = 0; i < 4; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 4, 1, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 5; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".N", "2, 5", 3, 1, 'p', 3, PoolPosition(i, 5, 2, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                for (i = 0; i < 5; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 5, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                break;
            // Four rows; row 3 maps to a z offset of (3 + 1) * -5 = -20, the furthest back of the
            // four.
            case "thymine":
                for (i = 0; i < 6; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 6, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 2; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".O", "2, 6", 2, 2, 'p', 3, PoolPosition(i, 2, 1, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                for (i = 0; i < 2; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".N", "2, 5", 3, 1, 'p', 3, PoolPosition(i, 2, 2, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 5; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 5, 3, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                break;
            // Same kinds and rows as "thymine", with one H block fewer.
            case "thymine'":
                for (i = 0; i < 5; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 5, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 2; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".O", "2, 6", 2, 2, 'p', 3, PoolPosition(i, 2, 1, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                for (i = 0; i < 2; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".N", "2, 5", 3, 1, 'p', 3, PoolPosition(i, 2, 2, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 5; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 5, 3, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                break;
            // The lone O block uses n = 1 in row 1; the N and C blocks follow in rows 2 and 3.
            case "cytosine":
                for (i = 0; i < 5; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 5, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                pool2.Create("1.O", "2, 6", 2, 2, 'p', 3, PoolPosition(0, 1, 1, level, levelH), level > -1);
                this.pools.Add(pool2);
                IDsCubePool[pool2.cubeIDs] = pool2;
                for (i = 0; i < 3; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".N", "2, 5", 3, 1, 'p', 3, PoolPosition(i, 3, 2, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 4; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 4, 3, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                break;
            // As "cytosine", but with four H blocks instead of five.
            case "cytosine'":
                for (i = 0; i < 4; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 4, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                pool2.Create("1.O", "2, 6", 2, 2, 'p', 3, PoolPosition(0, 1, 1, level, levelH), level > -1);
                this.pools.Add(pool2);
                IDsCubePool[pool2.cubeIDs] = pool2;
                for (i = 0; i < 3; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".N", "2, 5", 3, 1, 'p', 3, PoolPosition(i, 3, 2, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 4; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 4, 3, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                break;
            // Like "cytosine", but with five N and five C blocks.
            case "guanine":
                for (i = 0; i < 5; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 5, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                pool2.Create("1.O", "2, 6", 2, 2, 'p', 3, PoolPosition(0, 1, 1, level, levelH), level > -1);
                this.pools.Add(pool2);
                IDsCubePool[pool2.cubeIDs] = pool2;
                for (i = 0; i < 5; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".N", "2, 5", 3, 1, 'p', 3, PoolPosition(i, 5, 2, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 5; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 5, 3, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                break;
            // As "guanine", but with four H blocks.
            case "guanine'":
                for (i = 0; i < 4; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 4, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                pool2.Create("1.O", "2, 6", 2, 2, 'p', 3, PoolPosition(0, 1, 1, level, levelH), level > -1);
                this.pools.Add(pool2);
                IDsCubePool[pool2.cubeIDs] = pool2;
                for (i = 0; i < 5; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".N", "2, 5", 3, 1, 'p', 3, PoolPosition(i, 5, 2, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 5; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 5, 3, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                break;
            // Ten H, four O and five C blocks in rows 0 to 2.
            case "deoxyribose":
                for (i = 0; i < 10; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 10, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 4; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".O", "2, 6", 2, 2, 'p', 3, PoolPosition(i, 4, 1, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                for (i = 0; i < 5; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 5, 2, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                break;
            // As "deoxyribose", but with eight H blocks instead of ten.
            case "deoxyribose'":
                for (i = 0; i < 8; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 8, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 4; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".O", "2, 6", 2, 2, 'p', 3, PoolPosition(i, 4, 1, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                for (i = 0; i < 5; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 5, 2, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                break;
            // Seven H and two O blocks instead of ten and four.
            case "deoxyribose''":
                for (i = 0; i < 7; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".H", "1", 1, 0, 's', 2, PoolPosition(i, 7, 0, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                for (i = 0; i < 2; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".O", "2, 6", 2, 2, 'p', 3, PoolPosition(i, 2, 1, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                for (i = 0; i < 5; i++)
                {
                    pool2 = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool2.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 5, 2, level, levelH), level > -1);
                    this.pools.Add(pool2);
                    IDsCubePool[pool2.cubeIDs] = pool2;
                }
                break;
            // Thirty C blocks, with IDs "1.C" to "30.C", which Reaction looks up by those numbers.
            case "buckminsterfullerene":
                for (i = 0; i < 30; i++)
                {
                    pool = Object.Instantiate(objectPoolPrefab).GetComponent<CubePool>();
                    pool.Create((i + 1) + ".C", "2, 4", 4, 0, 'p', 3, PoolPosition(i, 5, 2, level, levelH), level > -1);
                    this.pools.Add(pool);
                    IDsCubePool[pool.cubeIDs] = pool;
                }
                break;

        }
    }

    /// <summary>
    /// 用於計算池物件在空間中的位置。
    /// </summary>
    /// <param name="i">池物件的索引</param>
    /// <param name="n">池物件的總數量</param>
    /// <param name="j">池物件的索引</param>
    /// <param name="level">池管理器的等級</param>
    /// <returns>返回池物件的位置向量</returns>
    private Vector3 PoolPosition(int i, int n, int j, int level, int levelH)
    {
        // Half the row width, so the n blocks are centred on x = 0 with 10 units between
        // neighbours: n = 3 gives d = 10 and x = -10, 0, 10.
        int d = (n - 1) * 5;
        // Converts the row index to a z offset. Even rows step forward by 5 and odd rows step
        // back, so rows 0, 1, 2 and 3 give 0, -10, 10 and -20, and neighbouring rows land on
        // opposite sides of row 0.
        if (j % 2 == 0)
        {
            j *= 5;

        }
        else
        {
            j = (j + 1) * -5;
        }
        // -1 means no height level was given, so height 0 is used.
        if (levelH == -1)
        { // 三維化的內容
            levelH = 0;
        }
        // Each level shifts z by 50, and the whole layout sits 25 further forward. For example, i
        // = 1, n = 2, j = 0, level = 0, levelH = -1 gives (5, 0, 25); with the default level -1
        // the same block lands at (5, 0, -25).
        return new(-d + i * 10, levelH * 10, level * 50 + j + 25);
    }

    /// <summary>
    /// 查找指定名稱的池物件
    /// </summary>
    /// <param name="name">要查找的池物件名稱</param>
    /// <returns>返回匹配的池物件，如果找不到則返回null</returns>
    public CubePool GetElementByName(string name)
    {
        // Returns null before Create and for a group with no registered blocks, such as "voxel'".
        if (IDsCubePool == null || IDsCubePool.Count == 0) return null;
        // Scans every entry because keys compare by reference. If several sets contain the name,
        // the first in enumeration order wins.
        foreach (var ids in IDsCubePool)
        {
            if (ids.Key.Contains(name)) return ids.Value;
        }
        return null;
    }

    /// <summary>
    /// 返回池的大小。
    /// </summary>
    /// <returns>(int)"pools"串列物件的個數。</returns>
    public int Count()
    {
        // pools is null until Create, so this returns 0 rather than throwing. Draw, GetNext,
        // Reaction, Mirroring, PositionTarget and Destroy check it before touching the list.
        if (this.pools != null)
        {
            return this.pools.Count;
        }
        return 0;
    }

    /// <summary>
    /// 繪製池物件。
    /// </summary>
    public void Draw()
    {
        // Each block draws itself; the selection plays no part here.
        if (Count() > 0)
        {
            foreach (CubePool e in pools)
            {
                e.Draw();
            }
        }
    }

    /// <summary>
    /// 循環顯示列表中的分子(池管理器物件)。
    /// </summary>
    public void GetNext()
    {
        // With no blocks, the selection is left as it was.
        if (Count() == 0) return;
        if (_index >= this.pools.Count)
        {
            _index = 0;
        }
        // Selects, then advances. With three blocks, successive calls select pools[0], pools[1],
        // pools[2] and then pools[0] again.
        this.selectedCE = this.pools[_index++];
    }

    /// <summary>
    /// 對池管理物件中的所有池物件進行分子反應計算。
    /// </summary>
    public void Reaction()
    {
        // Needs LOCK clear and at least two blocks. It ends by setting LOCK, so a second call does
        // nothing until LOCK is cleared again by D or by Destroy.
        if (!LOCK && Count() > 1)
        {
            // With no height level, the group is rebuilt from scratch before placement. Destroy
            // clears LOCK, the selection and the blocks, and Create lays them out again under the
            // same name and level.
            if (_levelH == -1)
            {// 3d模式
                Destroy();
                Create(_name, _level,-1);
            }
            // Maps each block's ID to its index in pools, so the cases below can find blocks by
            // IDs such as "1.H". With duplicate IDs the later block wins, and a missing ID throws
            // KeyNotFoundException.
            Dictionary<string,int> key_index = new();
            int i = 0;
            foreach (var pool in pools)
            {
                key_index[pool.ID] = i++;
            }
            Vector3 curve;
            // Uses the same key as Create. Each case gives named blocks a reaction position,
            // mostly as sums of offset vectors from a block at the origin, and many cases queue
            // self-rotations and set STOP. Blocks a case does not name keep their positions.
            switch (_name.Split('.')[1])
            {
                // Uses list positions rather than IDs, and all four blocks get the origin.
                case "voxel'":
                    for (i = 0; i < 4; i++)
                    {
                        pools[i].SetReactionPosition(new(0, 0, 0));
                    }
                    break;

                case "hydrogen":
                    pools[key_index["1.H"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["2.H"]].SetReactionPosition(new(1, -1, 1));
                    // Two stepped turns are queued on "1.H". The right-axis turn, added last,
                    // plays first, then the up-axis turn.
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["1.H"]], axis = Vector3.up, angle = -180});
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["1.H"]], axis = Vector3.right, angle = -90 });
                    // STOP stays set until ForReactionUpdateRule empties the queue and clears it.
                    STOP = true;
                    break;

                case "oxygen":
                    pools[key_index["1.O"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["2.O"]].SetReactionPosition(new(4, 0, 0));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["2.O"]], axis = Vector3.up, angle = -90 });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["1.O"]], axis = Vector3.up, angle = 90});
                    STOP = true;
                    break;

                case "nitrogen":
                    pools[key_index["1.N"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["2.N"]].SetReactionPosition(new(3, 0, -3));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["2.N"]], axis = Vector3.up, angle = -90 });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["1.N"]], axis = Vector3.forward, angle = 90 });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["1.N"]], axis = Vector3.up, angle = 90});
                    STOP = true;
                    break;

                // The H offsets (-4, -4, -4) and (4, -4, 4) are symmetric about the O block at the
                // origin.
                case "water":
                    pools[key_index["1.O"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.H"]].SetReactionPosition(new(-4, -4, -4));
                    pools[key_index["2.H"]].SetReactionPosition(new(4, -4, 4));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["2.H"]], axis = Vector3.up, angle = 180 });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["1.O"]], axis = Vector3.up, angle = 90 });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["1.O"]], axis = Vector3.right, angle = 90});
                    STOP = true;
                    break;

                case "carbon oxide":
                    pools[key_index["1.C"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.O"]].SetReactionPosition(new(-3, 0, 0));
                    pools[key_index["2.O"]].SetReactionPosition(new(3, 0, 0));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["1.C"]], axis = Vector3.forward, angle = 90 });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["2.O"]], axis = Vector3.up, angle = -90 });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["1.O"]], axis = Vector3.up, angle = 90 });
                    STOP = true;
                    break;

                // Like "glucose" and both cytosine cases, the three phosphoric acid cases queue no
                // turns and leave STOP as it was.
                case "phosphoric acid":
                    pools[key_index["1.P"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["2.O"]].SetReactionPosition(new(0, 5, 0));
                    pools[key_index["1.O"]].SetReactionPosition(new(-5, -5, -5));
                    // Each H sits at its O's offset plus a step of 4 along each axis: (-5, -5, -5)
                    // + (-4, 4, -4) = (-9, -1, -9).
                    pools[key_index["1.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-4, 4, -4));
                    pools[key_index["3.O"]].SetReactionPosition(new(5, -5, -5));
                    pools[key_index["2.H"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(4, 4, -4));
                    pools[key_index["4.O"]].SetReactionPosition(new(5, -5, 5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(4, 4, 4));
                    break;
                case "phosphoric acid'":
                    pools[key_index["1.P"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["2.O"]].SetReactionPosition(new(0, 5, 0));
                    pools[key_index["1.O"]].SetReactionPosition(new(-5, -5, -5));
                    pools[key_index["3.O"]].SetReactionPosition(new(5, -5, -5));
                    break;
                case "phosphoric acid3":
                    pools[key_index["1.P"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["2.O"]].SetReactionPosition(new(0, 5, 0));
                    pools[key_index["1.O"]].SetReactionPosition(new(-5, -5, -5));
                    pools[key_index["1.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-4, 4, -4));
                    pools[key_index["3.O"]].SetReactionPosition(new(5, -5, -5));
                    pools[key_index["2.H"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(4, 4, -4));
                    pools[key_index["4.O"]].SetReactionPosition(new(5, -5, 5));
                    pools[key_index["2.P"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, 5, 5));
                    pools[key_index["5.O"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, 5, 5) + new Vector3(0, 5, 0));
                    pools[key_index["6.O"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, 5, 5) + new Vector3(-5, -5, 5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, 5, 5) + new Vector3(-5, -5, 5) + new Vector3(-4, 4, 4));
                    pools[key_index["7.O"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, 5, 5) + new Vector3(5, -5, 5));
                    // From here the next blocks are offset from the position GetTransformPosition
                    // returns for "7.O", not from a recomputed vector.
                    curve = pools[key_index["7.O"]].GetTransformPosition();
                    pools[key_index["3.P"]].SetReactionPosition(curve + new Vector3(5, 5, 5));
                    pools[key_index["8.O"]].SetReactionPosition(curve + new Vector3(5, 5, 5) + new Vector3(0, 5, 0));
                    pools[key_index["9.O"]].SetReactionPosition(curve + new Vector3(5, 5, 5) + new Vector3(5, -5, -5));
                    pools[key_index["4.H"]].SetReactionPosition(curve + new Vector3(5, 5, 5) + new Vector3(5, -5, -5) + new Vector3(4, 4, -4));
                    break;
                // Builds a chain in which each curve read takes a placed block's position and
                // hangs its neighbours off it. A block must therefore be placed before curve reads
                // it, so the order of these lines matters.
                case "glucose":
                    pools[key_index["1.O"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.C"]].SetReactionPosition(new(5, -5, 5));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, -5, -5));
                    pools[key_index["5.C"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, -5, -5) + new Vector3(-5, -5, -5));
                    pools[key_index["2.C"]].SetReactionPosition(new(-5, -5, -5));
                    pools[key_index["4.C"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(5, -5, -5));
                    // "5.C" was placed three lines above; its neighbours "1.H", "2.O" and "2.H"
                    // are offset from it.
                    curve = pools[key_index["5.C"]].GetTransformPosition();
                    pools[key_index["1.H"]].SetReactionPosition(curve + new Vector3(-4, -4, 4));
                    pools[key_index["2.O"]].SetReactionPosition(curve + new Vector3(5, -5, -5));
                    pools[key_index["2.H"]].SetReactionPosition(curve + new Vector3(5, -5, -5) + new Vector3(4, 4, -4));
                    curve = pools[key_index["3.C"]].GetTransformPosition();
                    pools[key_index["3.H"]].SetReactionPosition(curve + new Vector3(4, 4, -4));
                    pools[key_index["3.O"]].SetReactionPosition(curve + new Vector3(5, -5, 5));
                    pools[key_index["5.H"]].SetReactionPosition(curve + new Vector3(5, -5, 5) + new Vector3(4, 4, 4));
                    curve = pools[key_index["4.C"]].GetTransformPosition();
                    pools[key_index["4.H"]].SetReactionPosition(curve + new Vector3(4, 4, -4));
                    pools[key_index["4.O"]].SetReactionPosition(curve + new Vector3(-5, -5, -5));
                    pools[key_index["6.H"]].SetReactionPosition(curve + new Vector3(-5, -5, -5) + new Vector3(-4, 4, -4));
                    curve = pools[key_index["1.C"]].GetTransformPosition();
                    pools[key_index["7.H"]].SetReactionPosition(curve + new Vector3(4, 4, 4));
                    pools[key_index["5.O"]].SetReactionPosition(curve + new Vector3(-5, -5, 5));
                    pools[key_index["9.H"]].SetReactionPosition(curve + new Vector3(-5, -5, 5) + new Vector3(-4, 4, 4));
                    curve = pools[key_index["2.C"]].GetTransformPosition();
                    pools[key_index["8.H"]].SetReactionPosition(curve + new Vector3(-4, -4, 4));
                    pools[key_index["6.C"]].SetReactionPosition(curve + new Vector3(-5, 5, -5));
                    pools[key_index["10.H"]].SetReactionPosition(curve + new Vector3(-5, 5, -5) + new Vector3(4, 4, -4));
                    pools[key_index["11.H"]].SetReactionPosition(curve + new Vector3(-5, 5, -5) + new Vector3(-4, -4, -4));
                    curve = pools[key_index["6.C"]].GetTransformPosition();
                    pools[key_index["6.O"]].SetReactionPosition(curve + new Vector3(-5, 5, 5));
                    pools[key_index["12.H"]].SetReactionPosition(curve + new Vector3(-5, 5, 5) + new Vector3(-4, -4, 4));
                    break;
                // Ring blocks come first, then offsets with components of 5.6 and 7. The last five
                // blocks get onestep 45-degree turns, applied one per call from "3.N" back to
                // "4.N".
                case "adenine":
                    pools[key_index["1.N"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.H"]].SetReactionPosition(new(-4, 4, -4));
                    pools[key_index["2.H"]].SetReactionPosition(new(4, 4, 4));
                    pools[key_index["1.C"]].SetReactionPosition(new(5, -5, -5));
                    pools[key_index["2.N"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(0, -5, -5));
                    pools[key_index["4.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(0, -5, -5) + new Vector3(5, -5, -5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(0, -5, -5) + new Vector3(5, -5, -5) + new Vector3(-4, -4, -4));
                    pools[key_index["2.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(5, -5, 5));
                    pools[key_index["5.N"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(5, -5, 5) + new Vector3(5, 5, 5));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(5, -5, 5) + new Vector3(5, 0, -5));
                    curve = pools[key_index["3.C"]].GetTransformPosition();
                    pools[key_index["4.N"]].SetReactionPosition(curve + new Vector3(7, -3, 5));
                    pools[key_index["4.H"]].SetReactionPosition(curve + new Vector3(7, -3, 5) + new Vector3(5.6f, 0, -4));
                    pools[key_index["5.C"]].SetReactionPosition(curve + new Vector3(7, -3, 5) + new Vector3(0, 5.6f, 5));
                    pools[key_index["5.H"]].SetReactionPosition(curve + new Vector3(7, -3, 5) + new Vector3(0, 5.6f, 5) + new Vector3(5.6f, 0, 4));
                    pools[key_index["3.N"]].SetReactionPosition(curve + new Vector3(2, -5, -7));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.N"]], axis = Vector3.forward, angle = 45 , onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.H"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["5.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["5.H"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.N"]], axis = Vector3.up, angle = 45, onestep = true });
                    STOP = true;
                    break;
                // Differs from "adenine" by leaving out "5.H", giving "4.H" the position "5.H" has
                // there, and turning "3.N" by -45 about the right axis instead of 45 about up.
                case "adenine'":
                    pools[key_index["1.N"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.H"]].SetReactionPosition(new(-4, 4, -4));
                    pools[key_index["2.H"]].SetReactionPosition(new(4, 4, 4));
                    pools[key_index["1.C"]].SetReactionPosition(new(5, -5, -5));
                    pools[key_index["2.N"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(0, -5, -5));
                    pools[key_index["4.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(0, -5, -5) + new Vector3(5, -5, -5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(0, -5, -5) + new Vector3(5, -5, -5) + new Vector3(-4, -4, -4));
                    pools[key_index["2.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(5, -5, 5));
                    pools[key_index["5.N"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(5, -5, 5) + new Vector3(5, 5, 5));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(5, -5, 5) + new Vector3(5, 0, -5));
                    curve = pools[key_index["3.C"]].GetTransformPosition();
                    pools[key_index["4.N"]].SetReactionPosition(curve + new Vector3(7, -3, 5));
                    pools[key_index["5.C"]].SetReactionPosition(curve + new Vector3(7, -3, 5) + new Vector3(0, 5.6f, 5));
                    pools[key_index["4.H"]].SetReactionPosition(curve + new Vector3(7, -3, 5) + new Vector3(0, 5.6f, 5) + new Vector3(5.6f, 0, 4));
                    pools[key_index["3.N"]].SetReactionPosition(curve + new Vector3(2, -5, -7));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.N"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["5.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.H"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.N"]], axis = Vector3.right, angle = -45, onestep = true });
                    STOP = true;
                    break;
                // The same as "adenine'" except that "1.H" sits at (-4, -4, 4).
                case "adenine''":
                    pools[key_index["1.N"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.H"]].SetReactionPosition(new(-4, -4, 4));
                    pools[key_index["2.H"]].SetReactionPosition(new(4, 4, 4));
                    pools[key_index["1.C"]].SetReactionPosition(new(5, -5, -5));
                    pools[key_index["2.N"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(0, -5, -5));
                    pools[key_index["4.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(0, -5, -5) + new Vector3(5, -5, -5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(0, -5, -5) + new Vector3(5, -5, -5) + new Vector3(-4, -4, -4));
                    pools[key_index["2.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(5, -5, 5));
                    pools[key_index["5.N"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(5, -5, 5) + new Vector3(5, 5, 5));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(5, -5, 5) + new Vector3(5, 0, -5));
                    curve = pools[key_index["3.C"]].GetTransformPosition();
                    pools[key_index["4.N"]].SetReactionPosition(curve + new Vector3(7, -3, 5));
                    pools[key_index["5.C"]].SetReactionPosition(curve + new Vector3(7, -3, 5) + new Vector3(0, 5.6f, 5));
                    pools[key_index["4.H"]].SetReactionPosition(curve + new Vector3(7, -3, 5) + new Vector3(0, 5.6f, 5) + new Vector3(5.6f, 0, 4));
                    pools[key_index["3.N"]].SetReactionPosition(curve + new Vector3(2, -5, -7));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.N"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["5.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.H"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.N"]], axis = Vector3.right, angle = -45, onestep = true });
                    STOP = true;
                    break;
                // Two onestep turns about the right axis, "6.H" first, then "2.N".
                case "thymine":
                    pools[key_index["1.C"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.O"]].SetReactionPosition(new(0, 5, 0));
                    pools[key_index["2.C"]].SetReactionPosition(new(-5, -5, -5));
                    pools[key_index["1.N"]].SetReactionPosition(new(5, -5, 5));
                    pools[key_index["1.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(4, 4, 4));
                    pools[key_index["4.C"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, -5, -5));
                    pools[key_index["2.O"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, -5, -5) + new Vector3(5, 0, 0));
                    curve = pools[key_index["2.C"]].GetTransformPosition();
                    pools[key_index["5.C"]].SetReactionPosition(curve + new Vector3(-5, 5, -5));
                    pools[key_index["3.C"]].SetReactionPosition(curve + new Vector3(5, 0, -5));
                    pools[key_index["2.H"]].SetReactionPosition(curve + new Vector3(5, 0, -5) + new Vector3(-4, -4, -4));
                    pools[key_index["2.N"]].SetReactionPosition(curve + new Vector3(5, 0, -5) + new Vector3(5, -7, 3));
                    pools[key_index["6.H"]].SetReactionPosition(curve + new Vector3(5, 0, -5) + new Vector3(5, -7, 3) + new Vector3(4, 0, -5.6f));
                    curve = pools[key_index["5.C"]].GetTransformPosition();
                    pools[key_index["3.H"]].SetReactionPosition(curve + new Vector3(-4, -4, -4));
                    pools[key_index["4.H"]].SetReactionPosition(curve + new Vector3(-4, 4, 4));
                    pools[key_index["5.H"]].SetReactionPosition(curve + new Vector3(4, 4, -4));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["2.N"]], axis = Vector3.right, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["6.H"]], axis = Vector3.right, angle = -45, onestep = true });
                    STOP = true;
                    break;
                // As "thymine", but without "6.H" and its turn.
                case "thymine'":
                    pools[key_index["1.C"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.O"]].SetReactionPosition(new(0, 5, 0));
                    pools[key_index["2.C"]].SetReactionPosition(new(-5, -5, -5));
                    pools[key_index["1.N"]].SetReactionPosition(new(5, -5, 5));
                    pools[key_index["1.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(4, 4, 4));
                    pools[key_index["4.C"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, -5, -5));
                    pools[key_index["2.O"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, -5, -5) + new Vector3(5, 0, 0));
                    curve = pools[key_index["2.C"]].GetTransformPosition();
                    pools[key_index["5.C"]].SetReactionPosition(curve + new Vector3(-5, 5, -5));
                    pools[key_index["3.C"]].SetReactionPosition(curve + new Vector3(5, 0, -5));
                    pools[key_index["2.H"]].SetReactionPosition(curve + new Vector3(5, 0, -5) + new Vector3(-4, -4, -4));
                    pools[key_index["2.N"]].SetReactionPosition(curve + new Vector3(5, 0, -5) + new Vector3(5, -7, 3));
                    curve = pools[key_index["5.C"]].GetTransformPosition();
                    pools[key_index["3.H"]].SetReactionPosition(curve + new Vector3(-4, -4, -4));
                    pools[key_index["4.H"]].SetReactionPosition(curve + new Vector3(-4, 4, 4));
                    pools[key_index["5.H"]].SetReactionPosition(curve + new Vector3(4, 4, -4));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["2.N"]], axis = Vector3.right, angle = -45, onestep = true });
                    STOP = true;
                    break;
                // Each step of the ring repeats the full sum from the origin rather than reading a
                // position back.
                case "cytosine":
                    pools[key_index["1.N"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.H"]].SetReactionPosition(new(-4, 4, -4));
                    pools[key_index["2.H"]].SetReactionPosition(new(4, 4, 4));
                    pools[key_index["1.C"]].SetReactionPosition(new(5, -5, -5));
                    pools[key_index["2.N"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(5, 0, 5));
                    pools[key_index["2.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(-4, -4, 4));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(5, 0, -5));
                    pools[key_index["4.H"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(5, 0, -5) + new Vector3(4, 4, -4));
                    pools[key_index["3.N"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(5, 0, -5) + new Vector3(5, -5, 5));
                    pools[key_index["5.H"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(5, 0, -5) + new Vector3(5, -5, 5) + new Vector3(4, -4, -4));
                    pools[key_index["4.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(5, 0, -5) + new Vector3(5, -5, 5) + new Vector3(5, 5, 5));
                    pools[key_index["1.O"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(5, 0, -5) + new Vector3(5, -5, 5) + new Vector3(5, 5, 5) + new Vector3(5, 0, 0));
                    break;
                case "cytosine'":
                    pools[key_index["1.N"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.H"]].SetReactionPosition(new(-4, 4, -4));
                    pools[key_index["2.H"]].SetReactionPosition(new(4, 4, 4));
                    pools[key_index["1.C"]].SetReactionPosition(new(5, -5, -5));
                    pools[key_index["2.N"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(5, 0, 5));
                    pools[key_index["2.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(-4, -4, 4));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(5, 0, -5));
                    pools[key_index["4.H"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(5, 0, -5) + new Vector3(4, 4, -4));
                    pools[key_index["3.N"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(5, 0, -5) + new Vector3(5, -5, 5));
                    pools[key_index["4.C"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(5, 0, -5) + new Vector3(5, -5, 5) + new Vector3(5, 5, 5));
                    pools[key_index["1.O"]].SetReactionPosition(new Vector3(5, -5, -5) + new Vector3(-5, -5, -5) + new Vector3(5, 0, -5) + new Vector3(5, -5, 5) + new Vector3(5, 5, 5) + new Vector3(5, 0, 0));
                    break;
                // Starts from "1.O" at the origin, with "1.C" five units below it and the rest
                // chained from there.
                case "guanine":
                    pools[key_index["1.O"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.C"]].SetReactionPosition(new(0, -5, 0));
                    pools[key_index["4.C"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(-5, -5, -5));
                    pools[key_index["1.N"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5) + new Vector3(4, 4, 4));
                    pools[key_index["2.C"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5) + new Vector3(5, -5, -5));
                    pools[key_index["2.N"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5) + new Vector3(5, -5, -5) + new Vector3(5, -5, 5));
                    pools[key_index["3.N"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5) + new Vector3(5, -5, -5) + new Vector3(-5, 0, -5));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5) + new Vector3(5, -5, -5) + new Vector3(-5, 0, -5) + new Vector3(-5, 5, -5));
                    curve = pools[key_index["3.C"]].GetTransformPosition();
                    pools[key_index["4.N"]].SetReactionPosition(curve + new Vector3(-5, -3, -7));
                    pools[key_index["4.H"]].SetReactionPosition(curve + new Vector3(-5, -3, -7) + new Vector3(4, 0, -5.6f));
                    pools[key_index["5.C"]].SetReactionPosition(curve + new Vector3(-5, -3, -7) + new Vector3(-5, 5.6f, 0));
                    pools[key_index["5.H"]].SetReactionPosition(curve + new Vector3(-5, -3, -7) + new Vector3(-5, 5.6f, 0) + new Vector3(-4, 0, -5.6f));
                    curve = pools[key_index["4.C"]].GetTransformPosition();
                    pools[key_index["5.N"]].SetReactionPosition(curve + new Vector3(-5, 5, -5));
                    curve = pools[key_index["2.N"]].GetTransformPosition();
                    pools[key_index["1.H"]].SetReactionPosition(curve + new Vector3(4, 4, 4));
                    pools[key_index["2.H"]].SetReactionPosition(curve + new Vector3(4, -4, -4));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.N"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.H"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["5.C"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["5.H"]], axis = Vector3.right, angle = 45, onestep = true });
                    STOP = true;
                    break;
                case "guanine'":
                    pools[key_index["1.O"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["1.C"]].SetReactionPosition(new(0, -5, 0));
                    pools[key_index["4.C"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(-5, -5, -5));
                    pools[key_index["1.N"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5) + new Vector3(4, 4, 4));
                    pools[key_index["2.C"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5) + new Vector3(5, -5, -5));
                    pools[key_index["2.N"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5) + new Vector3(5, -5, -5) + new Vector3(5, -5, 5));
                    pools[key_index["3.N"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5) + new Vector3(5, -5, -5) + new Vector3(-5, 0, -5));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(0, -5, 0) + new Vector3(5, -5, 5) + new Vector3(5, -5, -5) + new Vector3(-5, 0, -5) + new Vector3(-5, 5, -5));
                    curve = pools[key_index["3.C"]].GetTransformPosition();
                    pools[key_index["4.N"]].SetReactionPosition(curve + new Vector3(-5, -3, -7));
                    pools[key_index["5.C"]].SetReactionPosition(curve + new Vector3(-5, -3, -7) + new Vector3(-5, 5.6f, 0));
                    pools[key_index["4.H"]].SetReactionPosition(curve + new Vector3(-5, -3, -7) + new Vector3(-5, 5.6f, 0) + new Vector3(-4, 0, -5.6f));
                    curve = pools[key_index["4.C"]].GetTransformPosition();
                    pools[key_index["5.N"]].SetReactionPosition(curve + new Vector3(-5, 5, -5));
                    curve = pools[key_index["2.N"]].GetTransformPosition();
                    pools[key_index["1.H"]].SetReactionPosition(curve + new Vector3(4, 4, 4));
                    pools[key_index["2.H"]].SetReactionPosition(curve + new Vector3(4, -4, -4));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.N"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["5.C"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.H"]], axis = Vector3.right, angle = 45, onestep = true });
                    STOP = true;
                    break;
                // Seven onestep turns: four about the right axis for the 3.C branch and three
                // about the forward axis for the 2.C branch, played from "4.H" back to "3.C".
                case "deoxyribose":
                    pools[key_index["1.O"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["4.C"]].SetReactionPosition(new(-5, -5, -5));
                    pools[key_index["5.C"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5));
                    pools[key_index["5.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5) + new Vector3(-4, -4, -4));
                    pools[key_index["7.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5) + new Vector3(4, 4, -4));
                    pools[key_index["2.O"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5) + new Vector3(-5, 5, 5));
                    pools[key_index["9.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5) + new Vector3(-5, 5, 5) + new Vector3(-4, -4, 4));
                    pools[key_index["1.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-4, -4, 4));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(5, -7.2f, -2));
                    pools[key_index["6.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(5, -7.2f, -2) + new Vector3(-4, -5.6f, 0));
                    pools[key_index["3.O"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(5, -7.2f, -2) + new Vector3(5, 0, -7));
                    pools[key_index["8.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(5, -7.2f, -2) + new Vector3(5, 0, -7) + new Vector3(-4, 0, -5.6f));
                    pools[key_index["1.C"]].SetReactionPosition(new(5, -5, 5));
                    pools[key_index["2.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(-4, -4, 4));
                    pools[key_index["4.O"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, 5, 5));
                    pools[key_index["10.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(5, 5, 5) + new Vector3(4, -4, 4));
                    pools[key_index["2.C"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(2, -7.2f, -5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(2, -7.2f, -5) + new Vector3(5.6f, 0, -4));
                    pools[key_index["4.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(2, -7.2f, -5) + new Vector3(0, -5.6f, 4));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.C"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["6.H"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.O"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["8.H"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["2.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.H"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.H"]], axis = Vector3.forward, angle = 45, onestep = true });
                    STOP = true;
                    break;
                // Places "4.O" on the 2.C branch and queues a forward turn for it too; this group
                // has no "9.H" or "10.H".
                case "deoxyribose'":
                    pools[key_index["1.O"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["4.C"]].SetReactionPosition(new(-5, -5, -5));
                    pools[key_index["5.C"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5));
                    pools[key_index["5.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5) + new Vector3(-4, -4, -4));
                    pools[key_index["7.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5) + new Vector3(4, 4, -4));
                    pools[key_index["2.O"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5) + new Vector3(-5, 5, 5));
                    pools[key_index["1.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-4, -4, 4));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(5, -7.2f, -2));
                    pools[key_index["6.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(5, -7.2f, -2) + new Vector3(-4, -5.6f, 0));
                    pools[key_index["3.O"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(5, -7.2f, -2) + new Vector3(5, 0, -7));
                    pools[key_index["8.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(5, -7.2f, -2) + new Vector3(5, 0, -7) + new Vector3(-4, 0, -5.6f));
                    pools[key_index["1.C"]].SetReactionPosition(new(5, -5, 5));
                    pools[key_index["2.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(-4, -4, 4));
                    pools[key_index["2.C"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(2, -7.2f, -5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(2, -7.2f, -5) + new Vector3(5.6f, 0, -4));
                    pools[key_index["4.O"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(2, -7.2f, -5) + new Vector3(0, -7, 5));
                    pools[key_index["4.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(2, -7.2f, -5) + new Vector3(0, -7, 5) + new Vector3(0, -5.6f, -4));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.C"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["6.H"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.O"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["8.H"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["2.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.H"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.O"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.H"]], axis = Vector3.forward, angle = 45, onestep = true });
                    STOP = true;
                    break;
                // Seven H and two O blocks: the "3.O" and "4.O" branches are gone, which leaves
                // five turns.
                case "deoxyribose''":
                    pools[key_index["1.O"]].SetReactionPosition(new(0, 0, 0));
                    pools[key_index["4.C"]].SetReactionPosition(new(-5, -5, -5));
                    pools[key_index["5.C"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5));
                    pools[key_index["5.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5) + new Vector3(-4, -4, -4));
                    pools[key_index["7.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5) + new Vector3(4, 4, -4));
                    pools[key_index["2.O"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-5, 5, -5) + new Vector3(-5, 5, 5));
                    pools[key_index["1.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(-4, -4, 4));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(5, -7.2f, -2));
                    pools[key_index["6.H"]].SetReactionPosition(new Vector3(-5, -5, -5) + new Vector3(5, -7.2f, -2) + new Vector3(-4, -5.6f, 0));
                    pools[key_index["1.C"]].SetReactionPosition(new(5, -5, 5));
                    pools[key_index["2.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(-4, -4, 4));
                    pools[key_index["2.C"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(2, -7.2f, -5));
                    pools[key_index["3.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(2, -7.2f, -5) + new Vector3(5.6f, 0, -4));
                    pools[key_index["4.H"]].SetReactionPosition(new Vector3(5, -5, 5) + new Vector3(2, -7.2f, -5) + new Vector3(0, -5.6f, 4));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.C"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["6.H"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["2.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.H"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.H"]], axis = Vector3.forward, angle = 45, onestep = true });
                    STOP = true;
                    break;
                // The first half places blocks at positive x. The second half largely mirrors it
                // to negative x, flipping the signs of the x offsets and most turn angles, and
                // "14.C" and "16.C" close the shape.
                case "buckminsterfullerene":
                    pools[key_index["5.C"]].SetReactionPosition(new(0, 0, -1));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["5.C"]], axis = Vector3.right, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["5.C"]], axis = Vector3.up, angle = 45, onestep = true });
                    pools[key_index["6.C"]].SetReactionPosition(new(0, 5, -3));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["6.C"]], axis = Vector3.right, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["6.C"]], axis = Vector3.up, angle = 45, onestep = true });
                    pools[key_index["1.C"]].SetReactionPosition(new(7, -5, -1.2f));
                    pools[key_index["2.C"]].SetReactionPosition(new Vector3(7, -5, -1.2f) + new Vector3(-5, -4, -4.8f));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["1.C"]], axis = Vector3.up, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["2.C"]], axis = Vector3.up, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["2.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    pools[key_index["7.C"]].SetReactionPosition(new Vector3(7, -5, -1.2f)+new Vector3(6,0,-1.8f));
                    pools[key_index["9.C"]].SetReactionPosition(new Vector3(7, -5, -1.2f) + new Vector3(-5, -4, -4.8f)+new Vector3(2.7f,-3.8f,-2.7f));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["9.C"]], axis = Vector3.up, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["9.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    pools[key_index["11.C"]].SetReactionPosition(new Vector3(13, -5, -3)+new Vector3(-3,5,-6.5f));
                    pools[key_index["13.C"]].SetReactionPosition(new Vector3(13, -5, -3) + new Vector3(-3, 5, -6.5f)+new Vector3(-4.5f,5,3.6f));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["11.C"]], axis = Vector3.up, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["13.C"]], axis = Vector3.up, angle = -45, onestep = true });
                    pools[key_index["17.C"]].SetReactionPosition(new Vector3(13, -5, -3) + new Vector3(0,-4,-5));
                    pools[key_index["19.C"]].SetReactionPosition(new Vector3(13, -5, -3) + new Vector3(0, -4, -5) + new Vector3(-3.5f,-3.5f,0));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["17.C"]], axis = Vector3.forward, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["19.C"]], axis = Vector3.forward, angle = -45, onestep = true });
                    pools[key_index["21.C"]].SetReactionPosition(new Vector3(13, -5, -3) + new Vector3(-3, 5, -6.5f)+new Vector3(2,-18,-4));
                    pools[key_index["23.C"]].SetReactionPosition(new Vector3(13, -5, -3) + new Vector3(-3, 5, -6.5f) + new Vector3(7, -7, -3.5f));
                    pools[key_index["25.C"]].SetReactionPosition(new Vector3(13, -5, -3) + new Vector3(-3, 5, -6.5f) + new Vector3(3, 5, -7) + new Vector3(0, -5, 0));
                    pools[key_index["27.C"]].SetReactionPosition(new Vector3(14, -5, -3) + new Vector3(-3, 5, -6.5f) + new Vector3(-4.5f, 5, 3.6f)+new Vector3(-2.5f,0, -5.5f));
                    pools[key_index["29.C"]].SetReactionPosition(new Vector3(14, -5, -3) + new Vector3(-3, 5, -6.5f) + new Vector3(-4.5f, 5, 3.6f) + new Vector3(-2.5f, 0, -5.5f)+new Vector3(3.5f,4,-4));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["23.C"]], axis = Vector3.forward, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["25.C"]], axis = Vector3.right, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["27.C"]], axis = Vector3.up, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["27.C"]], axis = Vector3.forward, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["29.C"]], axis = Vector3.up, angle = -45, onestep = true });

                    pools[key_index["4.C"]].SetReactionPosition(new(-7, -5, -1.2f));
                    pools[key_index["3.C"]].SetReactionPosition(new Vector3(-7, -5, -1.2f) + new Vector3(5, -4, -4.8f));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["4.C"]], axis = Vector3.up, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.C"]], axis = Vector3.up, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["3.C"]], axis = Vector3.right, angle = 45, onestep = true });
                    pools[key_index["8.C"]].SetReactionPosition(new Vector3(-7, -5, -1.2f) + new Vector3(-6, 0, -1.8f));
                    pools[key_index["10.C"]].SetReactionPosition(new Vector3(-7, -5, -1.2f) + new Vector3(5, -4, -4.8f) + new Vector3(-2.7f, -3.8f, -2.7f));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["10.C"]], axis = Vector3.up, angle = -45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["10.C"]], axis = Vector3.right, angle = 45, onestep = true });
                    pools[key_index["12.C"]].SetReactionPosition(new Vector3(-13, -5, -3) + new Vector3(3, 5, -6.5f));
                    pools[key_index["15.C"]].SetReactionPosition(new Vector3(-13, -5, -3) + new Vector3(3, 5, -6.5f) + new Vector3(4.5f, 5, 3.6f));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["12.C"]], axis = Vector3.up, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["15.C"]], axis = Vector3.up, angle = 45, onestep = true });
                    pools[key_index["18.C"]].SetReactionPosition(new Vector3(-13, -5, -3) + new Vector3(0, -4, -5));
                    pools[key_index["20.C"]].SetReactionPosition(new Vector3(-13, -5, -3) + new Vector3(0, -4, -5) + new Vector3(3.5f, -3.5f, 0));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["18.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["20.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    pools[key_index["22.C"]].SetReactionPosition(new Vector3(-13, -5, -3) + new Vector3(3, 5, -6.5f) + new Vector3(-2, -18, -4));
                    pools[key_index["24.C"]].SetReactionPosition(new Vector3(-13, -5, -3) + new Vector3(3, 5, -6.5f) + new Vector3(-7, -7, -3.5f));
                    pools[key_index["26.C"]].SetReactionPosition(new Vector3(-13, -5, -3) + new Vector3(3, 5, -6.5f) + new Vector3(-3, 5, -7) + new Vector3(0, -5, 0));
                    pools[key_index["28.C"]].SetReactionPosition(new Vector3(-14, -5, -3) + new Vector3(3, 5, -6.5f) + new Vector3(4.5f, 5, 3.6f) + new Vector3(2.5f, 0, -5.5f));
                    pools[key_index["30.C"]].SetReactionPosition(new Vector3(-14, -5, -3) + new Vector3(3, 5, -6.5f) + new Vector3(4.5f, 5, 3.6f) + new Vector3(2.5f, 0, -5.5f) + new Vector3(-3.5f, 4, -4));
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["24.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["26.C"]], axis = Vector3.right, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["28.C"]], axis = Vector3.up, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["28.C"]], axis = Vector3.forward, angle = 45, onestep = true });
                    TargetAngles.Add(new SelfRotate() { key = pools[key_index["30.C"]], axis = Vector3.up, angle = 45, onestep = true });

                    // (5, -12.2, -6) + (-2, 0, -5.7) puts "14.C" at (3, -12.2, -11.7); "16.C" is
                    // its mirror at x = -3.
                    pools[key_index["14.C"]].SetReactionPosition(new Vector3(5, -12.2f, -6)+new Vector3(-2,0,-5.7f));
                    pools[key_index["16.C"]].SetReactionPosition(new Vector3(-5, -12.2f, -6) + new Vector3(2, 0, -5.7f));
                    STOP = true;
                    break;
            }
            // Set after every case, including a name no case matches, so each reaction runs once
            // until LOCK is cleared.
            LOCK = true;
        }
    }

    /// <summary>
    /// 對指定的池物件進行鏡像運算。
    /// </summary>
    /// <param name="selectedCE">選定的池物件</param>
    /// <param name="rotationAxis">旋轉軸</param>
    public void Mirroring(CubePool selectedCE, Vector3 rotationAxis)
    {
        // Needs LOCK. The parameter shadows the selectedCE field, so the block passed in, not the
        // current selection, goes to every block's MirrorPositionTarget along with the axis.
        if (Count() > 0 && selectedCE != null && LOCK)
        {
            foreach (CubePool pool in pools)
            {
                pool.MirrorPositionTarget(selectedCE, rotationAxis);
            }
        }
    }

    /// <summary>
    /// 對池管理物件中的所有池物件進行位置變換(追蹤)。
    /// </summary>
    /// <param name="dPosition">位置變換向量</param>
    /// <param name="forceCE">(CubePool)forceCE是要強制啟用的池物件。<br></param>
    public void PositionTarget(Vector3 dPosition, CubePool forceCE = null)
    {
        // A zero delta or an empty group does nothing.
        if (Count() > 0 && dPosition != Vector3.zero)
        {
            // Under LOCK the delta goes to every block, moving the group rigidly, and forceCE is
            // ignored.
            if (LOCK)
            {
                foreach (CubePool pool in pools)
                {
                    pool.PositionTarget(dPosition);
                }
            }
            else
            {
                // Unity's bool conversion on the component is false for null and for destroyed
                // objects, which fall back to the selection. With neither, nothing moves.
                if (forceCE)
                {
                    forceCE.PositionTarget(dPosition);
                }
                else if (selectedCE != null)
                {
                    selectedCE.PositionTarget(dPosition);
                }
            }
        }
    }

    /// <summary>
    /// 對池管理物件中的所有池物件進行位置旋轉。
    /// </summary>
    /// <param name="axis">旋轉軸</param>
    /// <param name="angle">旋轉角度</param>
    public void RotatePosition(Vector3 axis, float angle, CubePool star = null)
    {
        // Needs a selection or an explicit star; a zero axis or a zero angle does nothing.
        if (selectedCE != null || star!=null)
        {
            if (axis != Vector3.zero && angle != 0)
            {
                if (LOCK)
                {
                    // Without a star, the selection is the pivot.
                    if (star == null) star = selectedCE;
                    foreach (CubePool pool in pools)
                    {
                        // Every block, the pivot included, orbits the pivot's position and turns
                        // by the same angle, so under LOCK the group turns as one body. The pivot
                        // position is read again for each block.
                        pool.RotatePosition(axis, angle, star.GetTransformPosition());
                        pool.RotateAngle(axis, angle);
                    }
                }
                else if (selectedCE != null)
                {
                    // Without LOCK only the selection turns in place and star is ignored. With
                    // only star given and LOCK clear, nothing happens.
                    selectedCE.RotateAngle(axis, angle);
                }
            }
        }
    }

    /// <summary>
    /// Turns every block by a fixed 45 degrees about axis, orbiting star_p, regardless of LOCK or
    /// selection. A zero axis, or a fulcrum exactly at the origin, does nothing; pools must already
    /// exist.
    /// </summary>
    public void RotateFulcrumPosition(Vector3 axis, Vector3 star_p)
    {
        if (axis != Vector3.zero && star_p != Vector3.zero)
        {
            foreach (CubePool pool in pools)
            {
                pool.RotatePosition(axis, 45,star_p);
                pool.RotateAngle(axis, 45);
            }
        }
    }
    /// <summary>
    /// Finds the block nearest to data by summed per-axis distance and returns the midpoint between
    /// the two. For example, data (10, 0, 0) with the nearest block at (4, 0, 0) gives h = 6 and
    /// returns (7, 0, 0).
    /// </summary>
    public Vector3 GetFulcrumPosition(Vector3 data)
    {
        // Starting at infinity makes the first block the first candidate. With an empty list, near
        // stays zero and the result is data / 2.
        float mh = float.PositiveInfinity;
        Vector3 near = Vector3.zero;
        foreach (CubePool pool in pools)
        {
            Vector3 pos = pool.GetTransformPosition();
            // Summed absolute differences per axis, not straight-line distance.
            float h = System.Math.Abs(pos.x - data.x) + System.Math.Abs(pos.y - data.y) + System.Math.Abs(pos.z - data.z);
            // The strict < keeps the first of equally near blocks.
            if (h < mh)
            {
                mh = h;
                near = pos;
            }
        }
        return new()
        {
            x = (near.x + data.x) / 2,
            y = (near.y + data.y) / 2,
            z = (near.z + data.z) / 2,
        };
    }

    /// <summary>
    /// 改變池物件 selectedp 的尺寸和位置。
    /// </summary>
    /// <param name="addlevelnumber">增減的水平大小，-1 表示縮小，1 表示放大</param>
    public void ChangeLevel(int addlevelnumber)
    {
        // Replaces the selection with the block its ChangeLevel returns. The replacement is
        // appended, so it moves to the end of pools and later in GetNext's cycle.
        if (selectedCE != null && addlevelnumber != 0)
        {
            // Removed before the call. If the selection is not in pools, Remove does nothing and
            // the new block is still added.
            pools.Remove(selectedCE);
            selectedCE = selectedCE.ChangeLevel(addlevelnumber);
            pools.Add(selectedCE);
        }
    }

    /// <summary>
    /// 清空池物件的序列。
    /// </summary>
    public void Destroy()
    {
        // Does nothing on an empty group, so LOCK and the selection are left as they were then.
        if (Count() > 0)
        {
            // Clearing LOCK lets Reaction run again after a rebuild.
            LOCK = false;
            selectedCE = null;
            foreach (CubePool e in pools)
            {
                // Each block's own Destroy runs before the list is emptied; IDsCubePool is left
                // for the next Create to replace.
                e.Destroy();
            }
            pools.Clear();
        }
    }
}
