/*
 * Drives a set of PoolManager objects built for one named compound: Create makes one manager per
 * part, Draw forwards to each of them, and Execute offers each call to an ordered chain of input
 * rules, where the first rule whose IsMatch returns true ends that call. Strategy must run first
 * to build the chain for one CubeSpawner. The rules share state on that CubeSpawner, including
 * waitSize, rotationAxis, targetAngle, fulcrum, record and StepStack. Reaction rebuilds the
 * compound and fills the TargetAnglesPosition stack. ForReactionUpdateRule then pops one entry per
 * match, and LineRotationStrategy plays each queued turn in 5-degree steps. LOCK switches
 * Mirroring, PositionTarget and RotatePosition from the selected manager to every manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ManagerLink : CubeSpawner.IRecordSource, CubeSpawner.IStrategy
{
    /*==========IUpdateRule==========*/
    public void Strategy(CubeSpawner cs)
    {
        // Builds the rule chain in a fixed order, and each rule gets the same CubeSpawner. Execute
        // stops at the first rule that matches, so list order is priority. ForReactionUpdateRule
        // sits ahead of every key rule, so while it matches during a reaction, no key or mouse
        // rule runs. MoveUpdateRule comes after the key rules, so a handled key press takes the
        // call before any mouse movement is applied. Strategy must run before Execute, because
        // Execute walks _rules without checking for null.
        _rules = new List<CubeSpawner.IUpdateRule>
        {
            new CubeSpawner.WaitUpdateRule(cs),// (等待)
            new CubeSpawner.LockUpdateRule(cs),// (鎖定)
            new CubeSpawner.LineRotationUpdateRule(cs, new LineRotationStrategy(cs)),// (自轉中)
            new ForReactionUpdateRule(cs),// (反應動畫)
            new CubeSpawner.P_DownUpdateRule(cs),// (開始)
            new CubeSpawner.U_DownUpdateRule(cs),// (解構)
            new CubeSpawner.R_DownUpdateRule(cs),// (還原)
            new CubeSpawner.Escape_DownUpdateRule(cs),// (離開)
            new Return_DownUpdateRule(cs),// Return, 反應
            new CubeSpawner.DownUpdateRule(new D_DownStrategy(cs), KeyCode.D),// "d"鎖定整體
            new CubeSpawner.DownUpdateRule(new F_DownStrategy(cs), KeyCode.F),// "f"紀錄位置
            new CubeSpawner.DownUpdateRule(new M_DownStrategy(cs), KeyCode.M),// "m"反應
            new CubeSpawner.DownUpdateRule(new N_DownStrategy(cs), KeyCode.N),// "n"切換
            new FindFulcrumUpdateRule(cs),// 找到旋轉中心點
            new A_DownUpdateRule(cs, new CubeSpawner.ChangeAxisStrategy(cs)),// "a"自身反轉
            new T_DownUpdateRule(cs),// "t"旋轉身
            new CubeSpawner.Rotation_DownUpdateRule(cs),// "r"旋轉
            new I_DownUpdateRule(cs),// "i"鏡射
            new W_DownUpdateRule(cs),// "w"紀錄位置
            new MoveUpdateRule(cs),// 物件移動
            new B_DownUpdateRule(cs),// "b"回上步
            new CubeSpawner.EndUpdateRule(cs),// 轉換
        };
    }

    /// <summary>
    /// Ordered rule chain filled by Strategy; it stays null until Strategy has been called.
    /// </summary>
    private List<CubeSpawner.IUpdateRule> _rules;

    /// <summary>
    /// Each call draws every manager, records the current selection in two lookup tables, and then
    /// hands the call to the rule chain.
    /// </summary>
    public void Execute()
    {
        // Drawing comes before the rules, so the managers are drawn on every call, even when a
        // rule then consumes the input.
        Draw();

        // The manager and its selected pool must both exist; a manager without a selected pool
        // counts as no selection.
        if (null != SelectedManager && null != SelectedManager.SelectedPool)
        {
            // The key joins the manager name and the pool ID with a colon: a manager named
            // "1.adenine'" with pool "3.N" gives "1.adenine':3.N". Indexer assignment overwrites
            // any earlier entry under the same key, so each table keeps the latest object per key
            // and does not throw on a repeat.
            _idstring = SelectedManager.Name + ":" + SelectedManager.SelectedPool.ID;
            // 紀錄點(id)被選中過
            poolDictionary[_idstring] = SelectedManager.SelectedPool;
            // 紀錄管理器被選中過
            managerDictionary[SelectedManager.Name] = SelectedManager;
        }
        else
        {
            // An empty id marks that nothing was selected on this call.
            _idstring = "";
        }

        // The break after the first match means at most one rule acts per call; when no rule
        // matches, the call does nothing beyond drawing.
        foreach (var rule in _rules)
        {
            if (rule.IsMatch())
                break;
        }
    }
    /*==========IUpdateRule==========*/

    private class LineRotationStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;
        public LineRotationStrategy(CubeSpawner cs) => _cs = cs;
        /// <summary>
        /// Plays one step of a queued turn. Each call turns the selection 5 degrees and moves
        /// targetAngle 5 degrees toward zero. A targetAngle of 180, set by MoveToTargetPosition,
        /// takes 36 calls, and -90 takes 18. Zero is reached exactly when the start is a multiple
        /// of 5, and every angle pushed in Reaction is one.
        /// </summary>
        public void Execute()
        {
            int rotationStep = 5;
            // A negative remaining angle turns by +5 and a positive one by -5, so the turn runs
            // opposite in sign to the stored value: a stored 180 ends as a total turn of -180. The
            // selected pool is passed as the pivot, and RotatePosition turns every manager about
            // it only when LOCK is set; otherwise only the selected manager turns.
            _cs.managerLink.RotatePosition(_cs.rotationAxis, (_cs.targetAngle < 0) ? rotationStep : -rotationStep, (_cs.managerLink.SelectedManager == null) ? null : _cs.managerLink.SelectedManager.SelectedPool);
            // The same sign test is used here as in the turn above, so the turn and the remaining
            // angle move together; for example, -90 turns by +5 and becomes -85.
            _cs.targetAngle += (_cs.targetAngle < 0) ? rotationStep : -rotationStep;
            // Only a turn that brings the angle to zero while a reaction runs with an empty queue
            // ends the reaction; a turn made while startR is false leaves LOCK unchanged.
            if (_cs.targetAngle == 0 && _cs.managerLink.startR && _cs.managerLink.TargetAnglesPosition.Count == 0)
            {
                // Clearing startR and setting LOCK ends playback and leaves the compound locked.
                // Later moves, turns and mirrors then act on every manager together, and Reaction
                // will not start again until LOCK is cleared.
                _cs.managerLink.startR = false;
                _cs.managerLink.LOCK = true;
            }
        }
    }// 自轉動畫反應容器

    /// <summary>
    /// Plays the reaction animation in two stages. First, every manager with pending TargetAngles
    /// turns one step, and on any call where a manager still has angles, nothing is popped from
    /// TargetAnglesPosition. Only when no manager has angles left does the rule pop one queued
    /// move, mirror or turn. It matches, and so blocks every later rule, on every call where either
    /// stage does work.
    /// </summary>
    private class ForReactionUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;
        public ForReactionUpdateRule(CubeSpawner cs) => _cs = cs;
        /*
        <反應動畫>
        依序執行自身旋轉、和底部左下角原點選定后旋轉
        反應降溫時間 = 10 秒
        自轉需時間 = 7 秒
        */
        public bool IsMatch()
        {
            // All managers are stepped in the same call, so several managers can turn side by
            // side.
            foreach (PoolManager compound in _cs.managerLink.MANAGERS)
            {
                // Entries are worked from the end of the list, so the entry added last plays
                // first.
                int count = compound.TargetAngles.Count;
                if (count > 0)
                {
                    RotateToTargetAngle(compound, count - 1);
                    // Setting 7 marks that some manager turned during this call; the check below
                    // reacts to that exact value.
                    _cs.waitSize = 7;
                }
            }
            // Matching here stops the chain and defers the queued steps for this call.
            if (_cs.waitSize == 7)
            {
                // Lowering the value to 6 means a later call with no angles left does not match on
                // a stale 7, and goes on to the queue instead.
                _cs.waitSize--;
                return true;
            }

            // 反應動畫-轉以底部左下角點選定之基點公轉
            ManagerLink manlin = _cs.managerLink;
            // Each match pops exactly one queued step, then sets waitSize to 10 before returning.
            if (manlin.TargetAnglesPosition.Count > 0)
            {
                MoveToTargetPosition(manlin);
                _cs.waitSize = 10;
                return true;
            }
            // With no pending turns and an empty queue, the call passes on to the later rules.
            return false;
        }// 反應降溫時間 = 10 秒, 自轉需時間 = 7 秒
        /// <summary>
        /// Steps the entry at index i of m.TargetAngles toward zero. A onestep entry turns r.key by
        /// its negated angle at once. Any other entry turns 3 degrees per call, opposite to the
        /// sign of its stored angle, so an angle of 45 takes 15 calls and turns by -45 in total.
        /// The entry is removed once its angle is zero.
        /// </summary>
        private void RotateToTargetAngle(PoolManager m, int i)
        {
            var r = m.TargetAngles[i];
            if (r.onestep)
            {
                // The whole turn is applied in one call, and the angle is zeroed so the removal
                // below happens at once.
                r.key.RotateAngle(r.axis, -r.angle);
                r.angle = 0;
            }
            else if (r.angle < 0)
            {
                // A negative remaining angle turns forward by 3 and counts up toward zero: -9
                // becomes -6, then -3, then 0.
                r.key.RotateAngle(r.axis, 3);
                r.angle += 3;
            }
            else if (r.angle > 0)
            {
                // A positive remaining angle turns back by 3 and counts down toward zero.
                r.key.RotateAngle(r.axis, -3);
                r.angle -= 3;
            }
            // This is checked after either branch, so an entry that reaches zero on this call is
            // removed on the same call.
            if (r.angle == 0)
            {
                m.TargetAngles.RemoveAt(i);
                // The caller passes count - 1, so i == 0 means the list has just become empty;
                // only then is STOP cleared on the manager.
                if (i == 0)
                {
                    m.STOP = false;
                }
            }
        }// 反應自轉
        /// <summary>
        /// Applies one popped entry. It forces the selection to the entry's manager and center
        /// pool, moves that manager by dposition, and mirrors it if flagged. A nonzero turn is not
        /// applied here; it is handed to LineRotationStrategy through rotationAxis and targetAngle.
        /// </summary>
        private void MoveToTargetPosition(ManagerLink l)
        {
            // Pop takes the entry pushed most recently, so Reaction's pushes play back in reverse.
            // For buckminsterfullerene, the 180-degree turn of managers[1] plays first, then the
            // move of managers[1] by (0, -10, 12), then the move of managers[0] by (0, 10, 38).
            SelfRotateMove s = l.TargetAnglesPosition.Pop();
            // The selection is forced before any action, because the move below goes through
            // SelectedManager, and Mirroring and the later line rotation act on the selected
            // manager while LOCK is clear.
            l.ForcedSelect(s.key, s.center);
            // dposition stays zero for mirror and turn entries, so only move entries carry an
            // offset.
            l.SelectedManager.PositionTarget(s.dposition);
            if (s.domirroring)
            {
                // Mirror entries carry an axis but an angle of 0, so they also skip the turn
                // branch below.
                l.Mirroring(s.center, s.axis);
            }
            // A turn is only queued here. LineRotationStrategy plays it over later calls, and it
            // also ends the reaction once targetAngle reaches zero with the stack empty.
            if (s.axis != Vector3.zero && s.angle != 0)
            {
                _cs.rotationAxis = s.axis;
                _cs.targetAngle = s.angle;
            }
            else if (l.startR && l.TargetAnglesPosition.Count == 0)
            {
                // When the last popped entry is a move or a mirror, the reaction ends here
                // instead, the same way as in LineRotationStrategy. In the buckminsterfullerene
                // trace, the final entry is the move of managers[0], so this branch ends that
                // reaction.
                l.startR = false;
                l.LOCK = true;
            }
        }// 反應公轉移動
    }// 反應自轉動畫

    /// <summary>
    /// Chooses the rotation pivot with the middle mouse button. A ray from the main camera through
    /// the cursor finds a collider. Among the elements of all managers that carry that collider's
    /// name, the one nearest the hit point becomes the fulcrum.
    /// </summary>
    private class FindFulcrumUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;
        public FindFulcrumUpdateRule(CubeSpawner cs) => _cs = cs;
        public bool IsMatch()
        {
            if (Input.GetMouseButtonDown(2))
            {
                // The pivot is cleared first, so a click that misses, or hits an object no manager
                // owns, leaves no stale fulcrum.
                _cs.fulcrum = null;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out RaycastHit hit))
                {
                    // Elements are matched by the collider's name, so several managers can offer a
                    // candidate; the distance test below picks one.
                    string name = hit.collider.name;
                    Debug.Log($"擊中位置：{hit.point}，存在物件：{name}");

                    // Starting at infinity means the first candidate found always wins its
                    // comparison.
                    float near_dist = float.PositiveInfinity;
                    foreach (PoolManager p in _cs.managerLink.MANAGERS)
                    {
                        CubePool ce = p.GetElementByName(name);
                        if (ce != null)
                        {
                            Vector3 tp = ce.GetTransformPosition();
                            // Distance is the sum of the absolute differences on each axis, not
                            // the straight-line length. A hit at (1, 2, 3) and an element at (2,
                            // 2, 1) give 1 + 0 + 2 = 3. Only a strictly smaller distance replaces
                            // the pick, so on a tie the candidate from the earlier manager in
                            // MANAGERS keeps the pivot.
                            float dist = Math.Abs(hit.point.x - tp.x) + Math.Abs(hit.point.y - tp.y) + Math.Abs(hit.point.z - tp.z);
                            if (dist < near_dist)
                            {
                                near_dist = dist;
                                _cs.fulcrum = ce;
                            }
                        }
                    }
                    if (_cs.fulcrum != null)
                    {
                        Vector3 p = _cs.fulcrum.GetTransformPosition();
                        Debug.Log($"({p.x}, {p.y}, {p.z})");
                    }
                }
                else
                {
                    Debug.Log("沒有擊中任何物件。");
                }
                // The click is consumed whether or not the ray hit anything, so no later rule sees
                // this call.
                return true;
            }
            return false;
        }
    }// 找到設為旋轉中心之點

    private class M_DownStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;
        public M_DownStrategy(CubeSpawner cs) => _cs = cs;
        /// <summary>
        /// Moves to the next manager. If that manager is not locked, it runs its own Reaction and
        /// sets waitSize to 10. Either way, the axis lines follow the new selection.
        /// </summary>
        public void Execute()
        {
            _cs.mouseText.text = "";
            // GetNext returns without a change when there are no managers, so the lines after it
            // assume that at least one manager exists.
            _cs.managerLink.GetNext();
            if (!_cs.managerLink.SelectedManager.LOCK)
            {
                _cs.managerLink.SelectedManager.Reaction();
                _cs.waitSize = 10;
            }
            // The axis lines are drawn for the selected pool of the manager just picked.
            _cs.ShowAxisLines(_cs.managerLink.SelectedManager.SelectedPool);// 顯示旋轉軸線
        }
    }// "m"反應

    private class N_DownStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;
        public N_DownStrategy(CubeSpawner cs) => _cs = cs;
        /// <summary>
        /// With nothing selected, 'n' picks a manager. Once a manager is selected, 'n' steps within
        /// it through that manager's own GetNext, so moving on to another manager is left to 'm'.
        /// </summary>
        public void Execute()
        {
            _cs.mouseText.text = "";
            if (_cs.managerLink.SelectedManager == null)
            {
                _cs.managerLink.GetNext();
            }
            else
            {
                _cs.managerLink.SelectedManager.GetNext();
            }
            _cs.ShowAxisLines(_cs.managerLink.SelectedManager.SelectedPool);// 顯示旋轉軸線
        }
    }// "n"切換

    /// <summary>
    /// Puts 'a' behind a selection check and then runs the strategy passed in. Without a selected
    /// manager and pool, the key press falls through to the later rules.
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
            if (Input.GetKeyDown(KeyCode.A))
            {
                if (_cs.managerLink.SelectedManager != null && _cs.managerLink.SelectedManager.SelectedPool != null)
                {
                    _execute.Execute();
                    return true;
                }
            }
            return false;
        }
    }// "a"自身反轉

    private class Return_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;
        public Return_DownUpdateRule(CubeSpawner cs) => _cs = cs;
        public bool IsMatch()
        {
            // Enter starts a reaction only while LOCK is clear; when LOCK is set, the rule returns
            // false and the call moves on to later rules.
            if (Input.GetKeyDown(KeyCode.Return) && !_cs.managerLink.LOCK)
            {
                // Reaction is called with its default h of -1, so it rebuilds the compound before
                // queueing steps. Reaction does nothing with fewer than two managers or while
                // startR is set. In those cases the rule still sets waitSize to 10 and matches.
                _cs.managerLink.Reaction();
                _cs.waitSize = 10;
                return true;
            }
            return false;
        }
    }// Return, 反應

    /// <summary>
    /// Mirrors the selection along rotationAxis on 'i', logs a text line, and hands ShowRecord a
    /// mirroring Step. 'b' undoes that step by mirroring again along the same axis.
    /// </summary>
    private class I_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;
        public I_DownUpdateRule(CubeSpawner cs) => _cs = cs;
        public bool IsMatch()
        {
            if (Input.GetKeyDown(KeyCode.I))
            {
                // The key is ignored when no axis is chosen (a zero rotationAxis), and when neither
                // the compound nor the selected manager is locked, since nothing mirrors then.
                if (_cs.managerLink.SelectedManager != null && _cs.managerLink.SelectedManager.SelectedPool != null && _cs.rotationAxis != Vector3.zero && (_cs.managerLink.LOCK || _cs.managerLink.SelectedManager.LOCK))
                {
                    // Only forward and right get their own label; up and any other axis, such as
                    // Vector3.left, are logged as "up".
                    string axisname = "up";
                    if (_cs.rotationAxis == Vector3.forward)
                    {
                        axisname = "forward";
                    }
                    else if (_cs.rotationAxis == Vector3.right)
                    {
                        axisname = "right";
                    }
                    // The selected pool anchors the mirror. With LOCK set, every manager mirrors
                    // about it; otherwise only the selected manager mirrors, about its own
                    // selected pool.
                    _cs.managerLink.Mirroring(_cs.managerLink.SelectedManager.SelectedPool, _cs.rotationAxis);
                    // The logged text ends with the axis label and ":mirroring"; for a forward
                    // axis it ends in ":forward:mirroring".
                    _cs.record.Push(_cs.managerLink.IDstring + ":" + axisname + ":mirroring");
                    // The Step stores RecordPool and RecordManager, not the live selection, for
                    // the undo to use.
                    _cs.ShowRecord(new CubeSpawner.Step()
                    {
                        controllerP = _cs.managerLink.RecordPool,
                        controllerM = _cs.managerLink.RecordManager,
                        doType = CubeSpawner.StepDoType.mirroring,
                        doAxis = _cs.rotationAxis,
                    });
                    return true;
                }
            }
            return false;
        }
    }// "i"鏡射

    /// <summary>
    /// Turns the selected manager around the fulcrum in a 24-press cycle. Presses 1 to 8 turn about
    /// forward, 9 to 16 about right, and 17 to 24 about up. The pivot is fixed at the first press
    /// of each cycle.
    /// </summary>
    private class T_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;
        public T_DownUpdateRule(CubeSpawner cs) => _cs = cs;

        /// <summary>
        /// These fields are static, so the press count and the pivot are shared by every instance
        /// and keep their values when Strategy builds a new rule chain.
        /// </summary>
        private static int Tstepi = 0;
        private static Vector3 star_p = Vector3.zero;
        public bool IsMatch()
        {
            PoolManager p = _cs.managerLink.SelectedManager;
            if (Input.GetKeyDown(KeyCode.T) && _cs.fulcrum != null && p != null)
            {
                // The pivot is read from the fulcrum only at the start of a cycle; picking a new
                // fulcrum mid-cycle has no effect until the count returns to 0.
                if (Tstepi == 0)
                {
                    star_p = p.GetFulcrumPosition(_cs.fulcrum.GetTransformPosition());
                }
                // Tstepi counts presses already made: Tstepi 9 is the tenth press, which falls in
                // the second band and turns about right.
                if (Tstepi >= 0 && Tstepi < 8)
                {
                    p.RotateFulcrumPosition(Vector3.forward, star_p);
                }
                else if (Tstepi >= 8 && Tstepi < 16)
                {
                    p.RotateFulcrumPosition(Vector3.right, star_p);
                }
                else if (Tstepi >= 16)
                {
                    p.RotateFulcrumPosition(Vector3.up, star_p);
                }
                // The count is increased after the turn, so the 24th press (Tstepi 23) still turns
                // about up and then resets the count to 0.
                if (++Tstepi == 24)
                {
                    Tstepi = 0;
                }
                return true;
            }
            return false;
        }
    }// "t"

    /// <summary>
    /// On 'w', logs the selected pool's current position as a position Step, which 'b' later uses
    /// to move that pool back there.
    /// </summary>
    private class W_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;
        public W_DownUpdateRule(CubeSpawner cs) => _cs = cs;
        public bool IsMatch()
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                // Needs a selected manager and pool; otherwise 'w' falls through to the later
                // rules.
                if (_cs.managerLink.SelectedManager != null && _cs.managerLink.SelectedManager.SelectedPool != null)
                {
                    Vector3 dp = _cs.managerLink.SelectedManager.SelectedPool.GetTransformPosition();
                    // The text is IDstring followed by the position, so a pool at (1, 2, 3) adds
                    // ":(1, 2, 3)" after the id.
                    _cs.record.Push(_cs.managerLink.IDstring + $":({dp.x}, {dp.y}, {dp.z})");
                    _cs.ShowRecord(new CubeSpawner.Step()
                    {
                        controllerP = _cs.managerLink.RecordPool,
                        controllerM = _cs.managerLink.RecordManager,
                        doType = CubeSpawner.StepDoType.position,
                        targetPosition = dp,
                    });
                    return true;
                }
            }
            return false;
        }
    }// "W" 紀錄

    /// <summary>
    /// Logs the position of the first pool of every manager, adding one text line and one Step per
    /// manager. With three managers, undoing all of them takes three 'b' presses.
    /// </summary>
    private class F_DownStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;
        public F_DownStrategy(CubeSpawner cs) => _cs = cs;
        public void Execute()
        {
            foreach (PoolManager p in _cs.managerLink.MANAGERS)
            {
                // POOLS[0] is read without a check, so each manager needs at least one pool here.
                Vector3 tp = p.POOLS[0].GetTransformPosition();
                _cs.record.Push(p.Name + ":" + p.POOLS[0].ID + $":({tp.x}, {tp.y}, {tp.z})");
                _cs.ShowRecord(new CubeSpawner.Step()
                {
                    controllerP = p.POOLS[0],
                    controllerM = p,
                    doType = CubeSpawner.StepDoType.position,
                    targetPosition = tp,
                });
            }
        }
    }// "f" 紀錄位置

    private class D_DownStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;
        public D_DownStrategy(CubeSpawner cs) => _cs = cs;
        public void Execute()
        {
            // Toggles whole-compound mode. With LOCK set, PositionTarget moves every manager, and
            // Mirroring and RotatePosition act on every manager when given a pivot pool. Reaction
            // and the Enter rule will not start while LOCK is set.
            _cs.managerLink.LOCK = !_cs.managerLink.LOCK;
        }
    }// "d" 鎖定

    /// <summary>
    /// On 'b', undoes the newest Step and removes the matching text line. Nothing happens without a
    /// selected manager and pool, even though the undo itself uses the pool stored in the Step.
    /// </summary>
    private class B_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;
        public B_DownUpdateRule(CubeSpawner cs) => _cs = cs;
        public bool IsMatch()
        {
            if (Input.GetKeyDown(KeyCode.B))
            {
                // With no step recorded the key is ignored.
                if (_cs.managerLink.SelectedManager != null && _cs.managerLink.SelectedManager.SelectedPool != null && _cs.StepStack.Count > 0)
                {
                    CubeSpawner.Step s = _cs.StepStack.Pop();
                    switch (s.doType)
                    {
                        case CubeSpawner.StepDoType.mirroring:
                            // Mirroring again along the same axis about the same pool undoes a
                            // mirror, because a reflection applied twice gives back the starting
                            // shape.
                            s.controllerM.Mirroring(s.controllerP, s.doAxis);
                            break;
                        case CubeSpawner.StepDoType.position:
                            // The offset is the target minus the current position: a pool recorded
                            // at (0, 0, 0) and now at (5, 0, 2) moves by (-5, 0, -2).
                            Vector3 pos = s.controllerP.GetTransformPosition();
                            s.controllerM.PositionTarget(s.targetPosition - pos, s.controllerP);
                            // The axis lines move to the restored pool, not to the current
                            // selection.
                            _cs.ShowAxisLines(s.controllerP);
                            break;
                        case CubeSpawner.StepDoType.rotation:
                            // The turn went by the opposite sign of the stored angle, so the stored
                            // angle turns it back, around the same axis and pool.
                            s.controllerM.RotatePosition(s.doAxis, s.targetAngle, s.controllerP);
                            break;
                    }
                    
                    // One text line is removed for each step undone.
                    _cs.record.Pop();
                    // Stack enumeration runs from newest to oldest, so the joined text puts the
                    // latest remaining command on the top line.
                    if (_cs.isLiveMessagingVisible)
                    {
                        _cs.topText.text = string.Join('\n', _cs.record);//顯示上一步指令
                    }
                    return true;
                }
            }
            return false;
        }
    }// "b"退回上一步

    /// <summary>
    /// Moves the selection with the mouse. MoveSelected takes the pool's current position and
    /// returns a target position. An unchanged position means no movement, so the rule returns
    /// false and the undo and end rules still get the call.
    /// </summary>
    private class MoveUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;
        public MoveUpdateRule(CubeSpawner cs) => _cs = cs;
        public bool IsMatch()
        {
            if (_cs.managerLink.SelectedManager != null && _cs.managerLink.SelectedManager.SelectedPool != null)
            {
                Vector3 tp = _cs.managerLink.SelectedManager.SelectedPool.GetTransformPosition();
                Vector3 mousePosition = _cs.MoveSelected(tp);// 移動所選物件
                // Unity's Vector3 == treats positions within a tiny tolerance as equal, so a
                // near-zero drag counts as no move.
                if (mousePosition == tp)
                {
                    return false;
                }
                // The move goes through the link by the difference in position, so every manager
                // follows while LOCK is set. A pool at (0, 0, 0) with a target of (1, 0, 0) gives
                // an offset of (1, 0, 0).
                _cs.managerLink.PositionTarget(mousePosition - tp);// 移動所選物件
                _cs.ShowAxisLines(_cs.managerLink.SelectedManager.SelectedPool);// 顯示旋轉軸線
                return true;
            }
            return false;
        }
    }// 物件移動
    
    /// <summary>
    /// Queue of reaction steps, filled by Reaction and drained one entry per match by
    /// ForReactionUpdateRule. Being a Stack, it plays back the entry pushed last first.
    /// </summary>
    public Stack<SelfRotateMove> TargetAnglesPosition = new Stack<SelfRotateMove>();
    /// <summary>
    /// One queued reaction step. The three constructors differ only in parameter order, and that
    /// order decides the kind: (key, center, dposition) is a move, (axis, key, center) a mirror,
    /// and (key, center, axis, angle) a turn. Values cannot change after construction. Fields a
    /// constructor leaves unset stay zero, null or false, and MoveToTargetPosition relies on those
    /// defaults to skip the parts an entry does not use.
    /// </summary>
    public class SelfRotateMove
    {
        public PoolManager key { get; private set; } = null;// 自轉物件及其軸線
        public Vector3 dposition { get; private set; } = Vector3.zero;// 物件定位
        public CubePool center { get; private set; } = null;// 旋轉中心
        public Vector3 axis { get; private set; } = Vector3.zero;// 旋轉軸向
        public int angle { get; private set; } = 0;// 角度
        public bool domirroring { get; private set; } = false;// 鏡射
        // 移動至目的位置
        public SelfRotateMove(PoolManager key, CubePool center, Vector3 dposition)
        {
            this.key = key;
            this.center = center;
            this.dposition = dposition;
        }
        // 鏡射向量
        public SelfRotateMove(Vector3 maxis, PoolManager key, CubePool center)
        {
            // A mirror entry leaves angle at 0 and dposition at zero, so it neither turns nor
            // moves when played.
            this.key = key;
            this.center = center;
            this.axis = maxis;
            this.domirroring = true;
        }
        // 旋轉數值
        public SelfRotateMove(PoolManager key, CubePool center, Vector3 raxis, int rangle)
        {
            // The angle is in whole degrees; LineRotationStrategy plays it in 5-degree steps,
            // opposite to its sign.
            this.key = key;
            this.center = center;
            this.axis = raxis;
            this.angle = rangle;
        }
    }
    // PDB 結構管理器
    public bool LOCK;// 鎖定（全部）
    /// <summary>
    /// The one selected manager; GetNext and ForcedSelect set it, and Destroy clears it.
    /// </summary>
    private PoolManager selectedCompound;// 所選擇的管理器
    /// <summary>
    /// True from the end of Reaction until its last queued step finishes; Reaction will not start
    /// again while it is set.
    /// </summary>
    public bool startR;
    public GameObject objectManagerPrefab;// 結構管理器
    /// <summary>
    /// Kept from Create so that a rebuild in Reaction uses the same level.
    /// </summary>
    private int _levelH;
    private string _title;
    private List<PoolManager> managers;
    /// <summary>
    /// Cursor for GetNext: the index of the manager to select next, which wraps to 0 once it passes
    /// the end of the list.
    /// </summary>
    private int _index;
    public string Title => _title;
    public List<PoolManager> MANAGERS => managers;
    public PoolManager SelectedManager => selectedCompound;
    /// <summary>
    /// Replaces the forced selection. The old manager is first told to select null, then the new
    /// manager gets the center pool. Calling with no arguments leaves no manager selected.
    /// </summary>
    public void ForcedSelect(PoolManager key = null, CubePool center = null)
    {
        if (selectedCompound != null)// 重設
        {
            selectedCompound.ForcedSelect(null);
        }
        selectedCompound = key;
        if (key != null)
        {
            key.ForcedSelect(center);
        }
    }
    //====================================
    public void Create(string title, int levelH = -1)
    {
        // The title is kept so that Reaction can rebuild the same compound.
        _title = title;
        _levelH = levelH;
        _index = 0;
        // Each call starts a new list. Reaction calls Destroy before Create, so the old managers
        // are torn down first.
        managers = new List<PoolManager>();
        PoolManager compound;
        // ids run from 0 in creation order, so each manager's id equals its index in managers.
        int id = 0;
        // The part after the first dot picks the compound: a title of "2.ATP" selects "ATP". A
        // title with no dot makes Split return one element, and the index then throws. An
        // unrecognised name leaves managers empty, so Count returns 0.
        switch (title.Split('.')[1])
        {
            case "buckminsterfullerene":
                // Makes two managers, named "1.buckminsterfullerene" and "2.buckminsterfullerene".
                for (int i = 0; i < 2; i++)
                {
                    compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                    compound.Create(string.Format("{0}.buckminsterfullerene", i + 1), id++, levelH);
                    managers.Add(compound);
                }
                break;
            case "ATP":
                // List order matters, because Reaction refers to managers by index: here 0 is the
                // adenine part, 1 the deoxyribose part and 2 the phosphoric acid part.
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.adenine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid3", id++, levelH);
                managers.Add(compound);
                break;
            case "dATP":
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.adenine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                break;
            case "TTP":
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.thymine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid3", id++, levelH);
                managers.Add(compound);
                break;
            case "dTTP":
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.thymine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                break;
            case "CTP":
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.cytosine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid3", id++, levelH);
                managers.Add(compound);
                break;
            case "dCTP":
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.cytosine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                break;
            case "GTP":
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.guanine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid3", id++, levelH);
                managers.Add(compound);
                break;
            case "dGTP":
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.guanine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                break;
            case "DNA A-T":
                // Makes ten managers in this order, with ids 0 to 9. Reaction's DNA A-T steps
                // refer to them as managers[0] to managers[9], so inserting or reordering a line
                // here shifts every later index.
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.adenine''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("2.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("2.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.thymine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("3.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("3.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("4.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("4.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                break;
            case "DNA A-T'":
                // Makes six managers, with thymine at index 3; Reaction's DNA A-T' steps use
                // indices 0 to 5 to match this order.
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.adenine''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.thymine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("2.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("2.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                break;
            case "DNA C-G":
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.cytosine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("2.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("2.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.guanine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("3.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("3.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("4.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("4.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                break;
            case "DNA C-G'":
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.cytosine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("1.guanine'", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("2.deoxyribose''", id++, levelH);
                managers.Add(compound);
                compound = Instantiate(objectManagerPrefab).GetComponent<PoolManager>();
                compound.Create("2.phosphoric acid'", id++, levelH);
                managers.Add(compound);
                break;
        }
    }// 用化合物名稱建立
    /// <summary>
    /// Returns 0 while managers is still null, before the first Create.
    /// </summary>
    public int Count()
    {
        if (managers != null)
        {
            return managers.Count;
        }
        return 0;
    }// 管理器數量
    /// <summary>
    /// Forwards Draw to every manager; nothing is drawn before Create or after Destroy.
    /// </summary>
    public void Draw()
    {
        if (Count() > 0)
        {
            foreach (PoolManager m in managers)
            {
                m.Draw();
            }
        }
    }// 繪製
    /// <summary>
    /// Selects managers in turn. With three managers, an _index of 0 selects managers[0] and
    /// becomes 1. After managers[2] is selected, _index is 3, which wraps to 0 on the next call.
    /// </summary>
    public void GetNext()
    {
        if (Count() <= 0)
        {
            return;
        }
        if (_index >= managers.Count)
        {
            _index = 0;
        }
        selectedCompound = managers[_index++];
        // A newly picked manager with no selected pool is asked for its next pool, so the rules
        // that need a pool can find one.
        if (selectedCompound.SelectedPool == null)
        {
            selectedCompound.GetNext();
        }
    }// 取得下個元素
    /*反應*/
    public void Reaction(int h = -1)
    {
        // Starts only with two or more managers, no reaction already running, and LOCK clear;
        // otherwise the call does nothing.
        if (Count() > 1 && !startR && !LOCK)
        {
            // The default h of -1 tears down and rebuilds the compound with the stored title and
            // level, so the steps below start from the layout Create produces. Any other h keeps
            // the current managers.
            if (h == -1)
            {
                // Destroy also clears startR, the step queue and the selection, so nothing from an
                // earlier reaction carries over.
                Destroy();
                Create(_title, _levelH);
            }

            // Builds one table per manager, in manager order, from pool ID to that pool's index in
            // the manager's POOLS, so the steps below can look up a pool such as "1.C" by ID.
            List<Dictionary<string, int>> nameIndex = new List<Dictionary<string, int>>();// 名子:索引
            int i = 0;
            foreach (PoolManager m in managers)// 紀錄名子:索引
            {
                Dictionary<string, int> ni = new Dictionary<string, int>();
                i = 0;
                foreach (CubePool ce in m.POOLS)
                {
                    // If an ID appears twice, the table keeps the index of its last occurrence.
                    ni[ce.ID] = i++;
                }
                nameIndex.Add(ni);
                // Each manager's own Reaction runs after its table is built, so the table reflects
                // POOLS as it stood before that call.
                m.Reaction();
            }
            i = 0;
            // Each case pushes steps grouped by manager, and within a group the step pushed last
            // plays first. A group ending with a move plays that move first, then the turns and
            // mirrors pushed before it. A pool ID missing from a table throws
            // KeyNotFoundException, and an index past the manager count throws as well.
            switch (_title.Split('.')[1])
            {
                case "buckminsterfullerene":
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["6.C"]], new Vector3(0, 10, 38)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["6.C"]], new Vector3(0, -10, 12)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["6.C"]], Vector3.right, 180));
                    break;
                case "ATP":
                    // The ATP steps play back from the bottom up. managers[2] moves by (19.6,
                    // 32.2, 68), mirrors along up, turns 180 about up, then turns -45 about
                    // forward, all pivoting on its "1.H" pool. managers[1] follows, then
                    // managers[0].
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 135));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.right, managers[0], managers[0].POOLS[nameIndex[0]["1.C"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 135));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(10, 30, 0)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-7, 15, 0)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.H"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], new Vector3(19.6f, 32.2f, 68)));
                    break;
                case "dATP":
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(-8, 2, -8)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.right, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 90));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.right, managers[0], managers[0].POOLS[nameIndex[0]["1.C"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 135));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(10, 30, 0)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-7, 15, 0)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], new Vector3(-4, 22, 40)));
                    break;
                case "TTP":
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(5, 29, 5)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-7, 15, 0)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.H"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], new Vector3(19.6f, 32.2f, 68)));
                    break;
                case "dTTP":
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(-13, -13, -18)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.forward, managers[0], managers[0].POOLS[nameIndex[0]["1.C"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(5, 29, 5)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-7, 15, 0)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], new Vector3(-4, 22, 40)));
                    break;
                case "CTP":
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.right, 90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(-7, 29, -5)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-7, 15, 0)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.H"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], new Vector3(19.6f, 32.2f, 68)));
                    break;
                case "dCTP":
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.right, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.right, managers[0], managers[0].POOLS[nameIndex[0]["1.C"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.right, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(-10, 26, -7)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-7, 15, 0)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], new Vector3(-4, 22, 40)));
                    break;
                case "GTP":
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(15, 30, -5)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-7, 15, 0)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.H"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.H"]], new Vector3(19.6f, 32.2f, 68)));
                    break;
                case "dGTP":
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(10, 10, 0)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 90));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[0], managers[0].POOLS[nameIndex[0]["1.C"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(-20, 2, -14)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-17, 0, 5)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], new Vector3(-14, 7, 45)));
                    break;
                case "DNA A-T":
                    // 1.adenine''
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.forward, managers[0], managers[0].POOLS[nameIndex[0]["3.N"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.right, 90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 135));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.right, managers[0], managers[0].POOLS[nameIndex[0]["1.C"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 135));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(-26, 37, 15)));
                    // 1.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-47, 35, 20)));
                    // 1.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], new Vector3(-44, 42, 60)));
                    // 2.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[3].POOLS[nameIndex[3]["1.C"]], Vector3.forward, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[3].POOLS[nameIndex[3]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[3].POOLS[nameIndex[3]["1.C"]], new Vector3(-44.5f, 16.5f, -10)));
                    // 2.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.O"]], Vector3.forward, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[4], managers[4].POOLS[nameIndex[4]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.O"]], new Vector3(-44.5f, 16.5f, 30)));
                    // 1.thymine'
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.forward, managers[5], managers[5].POOLS[nameIndex[5]["1.C"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[6].POOLS[nameIndex[6]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[7].POOLS[nameIndex[7]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.C"]], new Vector3(24, 50, -55)));
                    // 3.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[6], managers[7].POOLS[nameIndex[7]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[6], managers[6].POOLS[nameIndex[6]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[6], managers[6].POOLS[nameIndex[6]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[6], managers[6].POOLS[nameIndex[6]["1.C"]], new Vector3(14, 36, -50)));
                    // 3.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[7], managers[7].POOLS[nameIndex[7]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[7], managers[7].POOLS[nameIndex[7]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[7], managers[7].POOLS[nameIndex[7]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[7], managers[7].POOLS[nameIndex[7]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[7], managers[7].POOLS[nameIndex[7]["1.O"]], new Vector3(17, 42, -10)));
                    // 4.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[8], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.forward, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[8], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[8], managers[8].POOLS[nameIndex[8]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[8], managers[8].POOLS[nameIndex[8]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[8], managers[8].POOLS[nameIndex[8]["1.C"]], new Vector3(15.5f, 10.5f, -20)));
                    // 4.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[9], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.forward, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[9], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[9], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[9], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[9], managers[9].POOLS[nameIndex[9]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[9], managers[9].POOLS[nameIndex[9]["1.O"]], new Vector3(18.5f, 17.5f, 20)));
                    break;
                case "DNA A-T'":
                    // 1.adenine''
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.forward, managers[0], managers[0].POOLS[nameIndex[0]["3.N"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.right, 90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 135));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.right, managers[0], managers[0].POOLS[nameIndex[0]["1.C"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 135));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(-26, 37, 15)));
                    // 1.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-47, 35, 20)));
                    // 1.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], new Vector3(-44, 42, 60)));
                    // 1.thymine'
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.forward, managers[3], managers[3].POOLS[nameIndex[3]["1.C"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[4].POOLS[nameIndex[4]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[5].POOLS[nameIndex[5]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[3].POOLS[nameIndex[3]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[3].POOLS[nameIndex[3]["1.C"]], new Vector3(24, 50, -55)));
                    // 2.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[5].POOLS[nameIndex[5]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.C"]], new Vector3(14, 36, -50)));
                    // 2.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[5], managers[5].POOLS[nameIndex[5]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.O"]], new Vector3(17, 42, -10)));
                    break;
                case "DNA C-G":
                    // 1.cytosine'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(2, 0, 10)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.up, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(9, -6, -10)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.forward, managers[0], managers[0].POOLS[nameIndex[0]["1.C"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(-43.5f, 52.8f, 30)));
                    // 1.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-47, 35, 20)));
                    // 1.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], new Vector3(-44, 42, 60)));
                    // 2.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[3].POOLS[nameIndex[3]["1.C"]], Vector3.forward, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[3].POOLS[nameIndex[3]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[3].POOLS[nameIndex[3]["1.C"]], new Vector3(-44.5f, 16.5f, -10)));
                    // 2.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.O"]], Vector3.forward, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[4], managers[4].POOLS[nameIndex[4]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.O"]], new Vector3(-44.5f, 16.5f, 30)));
                    // 1.guanine'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.C"]], Vector3.up, -135));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.forward, managers[5], managers[5].POOLS[nameIndex[5]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.C"]], new Vector3(-6.2f, 49.2f, 29)));
                    // 3.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[6], managers[7].POOLS[nameIndex[7]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[6], managers[6].POOLS[nameIndex[6]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[6], managers[6].POOLS[nameIndex[6]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[6], managers[6].POOLS[nameIndex[6]["1.C"]], new Vector3(14, 36, -50)));
                    // 3.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[7], managers[7].POOLS[nameIndex[7]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[7], managers[7].POOLS[nameIndex[7]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[7], managers[7].POOLS[nameIndex[7]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[7], managers[7].POOLS[nameIndex[7]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[7], managers[7].POOLS[nameIndex[7]["1.O"]], new Vector3(17, 42, -10)));
                    // 4.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[8], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.forward, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[8], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[8], managers[8].POOLS[nameIndex[8]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[8], managers[8].POOLS[nameIndex[8]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[8], managers[8].POOLS[nameIndex[8]["1.C"]], new Vector3(15.5f, 10.5f, -20)));
                    // 4.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[9], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.forward, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[9], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[9], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[9], managers[9].POOLS[nameIndex[9]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[9], managers[9].POOLS[nameIndex[9]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[9], managers[9].POOLS[nameIndex[9]["1.O"]], new Vector3(18.5f, 17.5f, 20)));
                    break;
                case "DNA C-G'":
                    // 1.cytosine'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(2, 0, 10)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.up, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(9, -6, -10)));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.forward, managers[0], managers[0].POOLS[nameIndex[0]["1.C"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], Vector3.forward, 45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[0], managers[0].POOLS[nameIndex[0]["1.C"]], new Vector3(-43.5f, 52.8f, 30)));
                    // 1.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[1], managers[1].POOLS[nameIndex[1]["1.C"]], new Vector3(-47, 35, 20)));
                    // 1.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[2], managers[2].POOLS[nameIndex[2]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[2], managers[2].POOLS[nameIndex[2]["1.O"]], new Vector3(-44, 42, 60)));
                    // 1.guanine'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[3].POOLS[nameIndex[3]["1.C"]], Vector3.up, -135));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.forward, managers[3], managers[3].POOLS[nameIndex[3]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[3], managers[3].POOLS[nameIndex[3]["1.C"]], new Vector3(-6.2f, 49.2f, 29)));
                    // 2.deoxyribose''
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[5].POOLS[nameIndex[5]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.C"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.C"]], Vector3.up, -90));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[4], managers[4].POOLS[nameIndex[4]["1.C"]], new Vector3(14, 36, -50)));
                    // 2.phosphoric acid'
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.O"]], Vector3.forward, -45));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.O"]], Vector3.up, 180));
                    TargetAnglesPosition.Push(new SelfRotateMove(Vector3.up, managers[5], managers[5].POOLS[nameIndex[5]["1.O"]]));
                    TargetAnglesPosition.Push(new SelfRotateMove(managers[5], managers[5].POOLS[nameIndex[5]["1.O"]], new Vector3(17, 42, -10)));
                    break;
            }
            // An h above zero passes an offset of 50 per unit of h along z to PositionTarget; h =
            // 2 gives (0, 0, 100).
            if (h > 0)
            {
                PositionTarget(new Vector3(0, 0, h * 50));
            }
            // Set last to mark the queue as playing; LineRotationStrategy or MoveToTargetPosition
            // clears it when the final step ends.
            startR = true;
        }
    }

    // 鏡射
    public void Mirroring(CubePool selectedCE, Vector3 rotationAxis)
    {
        // With LOCK set and a pool given, every manager mirrors about that pool. Otherwise only
        // the selected manager mirrors, about its own selected pool, and the pool passed in is not
        // used.
        if (Count() > 0)
        {
            // 全部
            if (null != selectedCE && LOCK)
            {
                foreach (PoolManager m in managers)
                {
                    m.Mirroring(selectedCE, rotationAxis);
                }
            }
            // 單個
            else if (null != selectedCompound && null != selectedCompound.SelectedPool)
            {
                selectedCompound.Mirroring(selectedCompound.SelectedPool, rotationAxis);
            }
        }
    }
    // 直接定位
    public void PositionTarget(Vector3 dPosition, CubePool forceCE = null)
    {
        // A zero offset returns at once, so a drag that ends where it began changes nothing.
        if (Count() == 0 || dPosition == Vector3.zero)
        {
            return;
        }
        // 全部
        if (LOCK)
        {
            // LOCK ignores forceCE and moves every manager by the same offset, so their layout
            // relative to each other is kept.
            foreach (PoolManager m in managers)
            {
                m.PositionTarget(dPosition);
            }
        }
        else
        {
            // Without LOCK, a pool passed in is moved on its own, and the selected manager is left
            // alone.
            if (null != forceCE)
            {
                forceCE.PositionTarget(dPosition);
                return;
            }
            // 單個
            if (null != selectedCompound && null != selectedCompound.SelectedPool)
            {
                // With no pool passed in, the selected manager moves, but only if it has a
                // selected pool.
                selectedCompound.PositionTarget(dPosition);
            }
        }
    }
    // 旋轉
    public void RotatePosition(Vector3 axis, float angle, CubePool selectedCE)
    {
        // Needs either a selected manager with a pool or a pivot pool passed in; with neither, the
        // call is ignored.
        if ((null == selectedCompound || null == selectedCompound.SelectedPool) && null == selectedCE)
        {
            return;
        }
        // A zero axis or zero angle returns early, so undoing a rotation Step stored with an angle
        // of 0 changes nothing.
        if (axis == Vector3.zero || angle == 0)
        {
            return;
        }
        // 全部
        if (null != selectedCE && LOCK)
        {
            // Under LOCK, every manager turns about the same pivot pool, so the compound turns as
            // one piece.
            foreach (PoolManager m in managers)
            {
                m.RotatePosition(axis, angle, selectedCE);
            }
        }
        // 單個
        else if (null != selectedCompound)
        {
            // Without LOCK, or with no pivot passed in, only the selected manager turns, and the
            // pool passed in is not used.
            selectedCompound.RotatePosition(axis, angle);
        }
    }
    //====================================
    public void Destroy()
    {
        // Does nothing before Create or once the list is empty.
        if (Count() > 0)
        {
            // Clearing LOCK leaves the next compound unlocked, so a Reaction on it is not refused.
            LOCK = false;
            // A reaction still playing goes with the old managers.
            startR = false;
            // Queued steps refer to the old managers and pools, so they are dropped along with
            // them.
            TargetAnglesPosition.Clear();
            // The selection is cleared before the managers go, so SelectedManager does not keep a
            // destroyed manager.
            selectedCompound = null;
            // Each manager runs its own Destroy before the list is emptied.
            foreach (PoolManager p in managers)
            {
                p.Destroy();
            }
            // The list is emptied but kept, so Count returns 0 and Create can fill a new list.
            managers.Clear();
        }
    }
}
