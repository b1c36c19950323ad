/*
 * Builds a set of ManagerLink objects from a caption and drives them on each call through an
 * ordered chain of update rules, while holding the current link selection. Create only queues link
 * creations in noLagging. NoLaggingUpdateRule then creates one link per call from objectLinkPrefab
 * and adds it to LINKS. Execute draws every link and refreshes the selection id string and
 * dictionaries. It then asks each rule in list order and stops at the first one that matches, so
 * earlier rules take priority over later ones. Pressing Return runs Reaction, which queues
 * per-link reactions and pushes a scripted series of SelfSelected moves. Those moves are popped
 * one at a time once every link is locked, and ForReactionUpdateRule steps their pending rotations
 * and positions.
 */
using TMPro;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serves both as the record source and as the per-frame strategy of CubeSpawner. Strategy must run
/// before Execute, because Execute walks _rules and that list is only built there.
/// </summary>
public class LinkSpawner : CubeSpawner.IRecordSource, CubeSpawner.IStrategy
{
    /// <summary>
    /// Update rules in priority order; Execute stops at the first rule whose IsMatch returns true.
    /// </summary>
    private List<CubeSpawner.IUpdateRule> _rules;
    private string _caption;
    public List<ManagerLink> LINKS;
    public GameObject objectLinkPrefab;
    /// <summary>
    /// Spawner-wide lock. Reaction sets it to true, the Return rule runs only while it is false,
    /// the D key toggles it and Destroy clears it.
    /// </summary>
    public bool LOCK;
    private ManagerLink selectedLink;
    /// <summary>
    /// Decides how many extra links the "A DNA" and "B DNA" captions queue in Create and script in
    /// Reaction; both methods use the same thresholds of more than 2 and more than 3.
    /// </summary>
    private int _floorNumber;
    /// <summary>
    /// Cursor for GetNext. It points at the next link to select and wraps to 0 when it reaches
    /// LINKS.Count; Create resets it.
    /// </summary>
    private int _index;

    /// <summary>
    /// One scripted step: select leader, key and center, move the link by dposition, then hand axis
    /// and angle to the spawner for rotation. Entries written with only a dposition keep a zero
    /// axis and an angle of 0, and entries with only an axis and angle keep a zero dposition.
    /// </summary>
    public class SelfSelected
    { //自動推動的對象
        public ManagerLink leader;
        public PoolManager key;
        public CubePool center;
        public Vector3 axis;
        public int angle;
        public Vector3 dposition;
    }
    /// <summary>
    /// Filled by Reaction in reverse order, so the entry pushed last (for LINKS[0]) is popped first
    /// by NoLaggingUpdateRule.
    /// </summary>
    public Stack<SelfSelected> TargetSelected = new Stack<SelfSelected>();

    /// <summary>
    /// A doreaction of -1 means "create a link titled title at level levelH"; any other value is an
    /// index into LINKS whose link gets Reaction called with that index.
    /// </summary>
    public class NoLagging
    { //先暫停片刻鍵盤輸入
        public string title;
        public int levelH;
        public int doreaction = -1;
    }
    /// <summary>
    /// Drained one entry per call to NoLaggingUpdateRule, which only runs when no earlier rule in
    /// the chain matched.
    /// </summary>
    public Queue<NoLagging> noLagging = new Queue<NoLagging>();

    /// <summary>
    /// Builds the rule chain. The order is the priority: scripted rotation and reaction rules come
    /// ahead of every key rule, so while one of them reports a match, no key press is checked in
    /// that call. Key strategies are wrapped in DownUpdateRule with their key code, and
    /// EndUpdateRule sits last.
    /// </summary>
    public void Strategy(CubeSpawner cs)
    {
        _rules = new List<CubeSpawner.IUpdateRule>();
        _rules.Add(new CubeSpawner.WaitUpdateRule(cs, null));
        _rules.Add(new CubeSpawner.LockUpdateRule(cs));
        _rules.Add(new CubeSpawner.LineRotationUpdateRule(cs, new LineRotationStrategy(cs)));
        _rules.Add(new ForReactionUpdateRule(cs));
        _rules.Add(new NoLaggingUpdateRule(cs));
        _rules.Add(new CubeSpawner.P_DownUpdateRule(cs));
        _rules.Add(new CubeSpawner.U_DownUpdateRule(cs));
        _rules.Add(new CubeSpawner.R_DownUpdateRule(cs));
        _rules.Add(new CubeSpawner.Escape_DownUpdateRule(cs));
        _rules.Add(new Return_DownUpdateRule(cs));
        _rules.Add(new CubeSpawner.DownUpdateRule(new D_DownStrategy(cs), KeyCode.D));
        _rules.Add(new CubeSpawner.DownUpdateRule(new F_DownStrategy(cs), KeyCode.F));
        _rules.Add(new CubeSpawner.DownUpdateRule(new L_DownStrategy(cs), KeyCode.L));
        _rules.Add(new CubeSpawner.DownUpdateRule(new M_DownStrategy(cs), KeyCode.M));
        _rules.Add(new CubeSpawner.DownUpdateRule(new N_DownStrategy(cs), KeyCode.N));
        _rules.Add(new FindFulcrumUpdateRule(cs));
        _rules.Add(new A_DownUpdateRule(cs, new CubeSpawner.ChangeAxisStrategy(cs)));
        _rules.Add(new CubeSpawner.Rotation_DownUpdateRule(cs));
        _rules.Add(new I_DownUpdateRule(cs));
        _rules.Add(new W_DownUpdateRule(cs));
        _rules.Add(new MoveUpdateRule(cs));
        _rules.Add(new B_DownUpdateRule(cs));
        _rules.Add(new CubeSpawner.EndUpdateRule(cs));
    }

    /// <summary>
    /// Draws all links before any rule runs, so a rule's changes show on the next call.
    /// </summary>
    public void Execute()
    {
        Draw();
        // The id and the dictionary entries are only refreshed when the whole chain of link,
        // manager and pool is selected. For example, link "1.dATP", manager "m" and pool 3 give
        // the key "1.dATP:m:3". Writing by indexer overwrites an existing key, so each key keeps
        // only the latest object.
        if (SelectedLink != null && SelectedLink.SelectedManager != null && SelectedLink.SelectedManager.SelectedPool != null)
        {
            _idstring = SelectedLink.Title + ":" + SelectedLink.SelectedManager.Name + ":" + SelectedLink.SelectedManager.SelectedPool.ID;
            poolDictionary[_idstring] = SelectedLink.SelectedManager.SelectedPool;
            managerDictionary[SelectedLink.Title + ":" + SelectedLink.SelectedManager.Name] = SelectedLink.SelectedManager;
            linkDictionary[SelectedLink.Title] = SelectedLink;
        }
        else
        {
            // An incomplete selection leaves an empty id rather than the previous one.
            _idstring = "";
        }

        // Rules are tried in list order; a match ends the call, so at most one rule acts per
        // Execute.
        foreach (CubeSpawner.IUpdateRule rule in _rules)
        {
            if (rule.IsMatch())
            {
                return;
            }
        }
    }

    /// <summary>
    /// Moves the whole selected link by however far CubeSpawner.MoveSelected shifts the selected
    /// pool's position.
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
            if (_cs.linkSpawner.SelectedLink!=null && _cs.linkSpawner.SelectedLink.SelectedManager!=null && _cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool!=null)
            {
                Vector3 targetPosition = _cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool.GetTransformPosition();
                Vector3 newTarget = _cs.MoveSelected(targetPosition);

                // An unchanged position means there was no movement this call. Returning false
                // lets the later rules, B and End, still run.
                if (newTarget == targetPosition)
                {
                    return false;
                }
                // The link moves by the difference. For example, a pool at (0, 0, 0) with a new
                // target of (0, 1, 0) moves the link by (0, 1, 0).
                _cs.linkSpawner.SelectedLink.PositionTarget(newTarget - targetPosition);

                // Redraws the axis lines at the pool's new position.
                _cs.ShowAxisLines(_cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool);

                return true;
            }
            return false;
        }
    }

    private class B_DownUpdateRule : CubeSpawner.IUpdateRule
    { //Step
        private CubeSpawner _cs;

        public B_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            if (Input.GetKeyDown(KeyCode.B) && _cs.StepStack.Count > 0 && _cs.linkSpawner.SelectedLink!=null && _cs.linkSpawner.SelectedLink.SelectedManager!=null && _cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool!=null)
            {
                // Undo pops the last step and reverses it. A mirror undoes itself when applied
                // again, a position step moves the pool back to its recorded position, and a
                // rotation, which turned by the opposite sign of its stored angle, is replayed
                // with the stored angle. The record stack is popped alongside so that the two
                // stay paired. With no step recorded the key is ignored.
                CubeSpawner.Step step = _cs.StepStack.Pop();

                switch (step.doType)
                {
                    case CubeSpawner.StepDoType.mirroring:
                        step.controllerL.Mirroring(step.controllerP, step.doAxis);
                        break;
                    case CubeSpawner.StepDoType.position:
                        Vector3 targetPosition = step.controllerP.GetTransformPosition();
                        // The delta is the recorded position minus the current one. For example,
                        // recorded (2, 0, 0) and current (5, 0, 0) give (-3, 0, 0), which puts the
                        // pool back where the step was recorded.
                        step.controllerL.PositionTarget(step.targetPosition - targetPosition, step.controllerP);
                        _cs.ShowAxisLines(step.controllerP);
                        break;
                    case CubeSpawner.StepDoType.rotation:
                        step.controllerL.RotatePosition(step.doAxis, step.targetAngle, step.controllerP);
                        break;
                }

                _cs.record.Pop();
                // A Stack enumerates from its top, so the joined text lists the newest record
                // first.
                if (_cs.isLiveMessagingVisible) _cs.topText.text = string.Join('\n', _cs.record);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Read-only view; in this class the selection is changed only by ForcedSelect, GetNext and
    /// Destroy.
    /// </summary>
    public ManagerLink SelectedLink
    { //readonly
        get
        {
            return selectedLink;
        }
    }
    /// <summary>
    /// Deselects the current link by passing nulls before assigning the new one. Calling it with no
    /// arguments therefore clears the selection. If leader is the same link as before, it is
    /// cleared first and then selected again with key and center.
    /// </summary>
    public void ForcedSelect(ManagerLink leader = null, PoolManager key = null, CubePool center = null)
    {
        if (selectedLink != null) selectedLink.ForcedSelect(null, null);
        selectedLink = leader;
        if (leader != null) leader.ForcedSelect(key, center);
    }

    /// <summary>
    /// Records one position step per link, using the first pool of its first manager, so B can
    /// later move each of those pools back here. Every link must have at least one manager holding
    /// at least one pool, because index 0 is read directly.
    /// </summary>
    private class F_DownStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;

        public F_DownStrategy(CubeSpawner cs)
        {
            _cs = cs;
        }

        public void Execute()
        {
            foreach (ManagerLink nle in _cs.linkSpawner.LINKS)
            {
                Vector3 targetPosition = nle.MANAGERS[0].POOLS[0].GetTransformPosition();
                // The record text has the form "Title:ManagerName:PoolID:(x, y, z)", which matches
                // what the W key writes for a single pool.
                _cs.record.Push($"{nle.Title}:{nle.MANAGERS[0].Name}:{nle.MANAGERS[0].POOLS[0].ID}:({targetPosition.x}, {targetPosition.y}, {targetPosition.z})");
                _cs.ShowRecord(new CubeSpawner.Step { controllerP = nle.MANAGERS[0].POOLS[0], controllerM = nle.MANAGERS[0], controllerL = nle, doType = CubeSpawner.StepDoType.position, targetPosition = targetPosition });
            }
        }
    }
    /// <summary>
    /// Toggling the spawner lock off is what lets Return run Reaction again after it has already
    /// run once.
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
            _cs.linkSpawner.LOCK = !_cs.linkSpawner.LOCK;
        }
    }

    /// <summary>
    /// Turns the selected link by 45 degrees per call in the direction that brings the spawner's
    /// targetAngle toward zero. For example, a targetAngle of 135 turns by -45 three times (135 to
    /// 90 to 45 to 0), and -90 turns by +45 twice.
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
            if (_cs.linkSpawner.SelectedLink!=null)
            {
                const int ANGLE = 45;
                // The selected pool is the pivot when a manager is selected; otherwise null is
                // passed.
                _cs.linkSpawner.SelectedLink.RotatePosition
                (
                    _cs.rotationAxis,                                 //preset
                    _cs.targetAngle < 0 ? ANGLE : -ANGLE,           //該反向旋轉時丟出反向角度
                    _cs.linkSpawner.SelectedLink.SelectedManager == null ? null : _cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool
                );
                // The remaining angle is reduced by the same 45-degree step just applied, so the
                // rotation and the counter stay in step.
                _cs.targetAngle += (_cs.targetAngle < 0 ? ANGLE : -ANGLE);

                // The link's scripted run is marked finished only when its angle has reached zero
                // and no queued position moves remain.
                if (_cs.targetAngle == 0 && _cs.linkSpawner.SelectedLink.startR && _cs.linkSpawner.SelectedLink.TargetAnglesPosition.Count == 0) //推進結束
                {
                    _cs.linkSpawner.SelectedLink.startR = false;
                    _cs.linkSpawner.SelectedLink.LOCK = true; //所推對象結構完畢
                }
            }
        }
    }

    /// <summary>
    /// Plays scripted motion. Pending manager rotations come first, then queued link moves, and
    /// only one link's rotations are stepped per call. If any manager of a link has a pending
    /// rotation, the last entry of each such manager is stepped, and the rule returns before later
    /// links are looked at.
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
            foreach (ManagerLink nle in _cs.linkSpawner.LINKS)
            {
                foreach (PoolManager pm in nle.MANAGERS)
                {
                    int count = pm.TargetAngles.Count;
                    if (count > 0)
                    {
                        RotateToTargetAngle(pm, count - 1);
                        _cs.waitSize = 7;
                    }
                }
                // Setting waitSize to 7 marks "rotated in this call". Decrementing it right away
                // means a stale 7 cannot make a later call report a match when nothing was
                // rotated.
                if (_cs.waitSize == 7)
                {
                    _cs.waitSize--;
                    return true;
                }
            }

            // Reached only when no manager has a pending rotation. A single position move is
            // popped from the first link that has one queued.
            foreach (ManagerLink nle in _cs.linkSpawner.LINKS)
            {
                if (nle.TargetAnglesPosition.Count > 0)
                {
                    MoveToTargetPosition(nle);
                    _cs.waitSize = 10;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Steps entry i, the last one, toward zero. A onestep entry turns by -angle at once.
        /// Otherwise it turns 3 degrees per call toward zero, so an angle of 9 takes three calls (9
        /// to 6 to 3 to 0). In both cases the total turn is -angle.
        /// </summary>
        private void RotateToTargetAngle(PoolManager m, int i)
        {
            PoolManager.SelfRotate sr = m.TargetAngles[i];
            if (sr.onestep)
            {
                sr.key.RotateAngle(sr.axis, -sr.angle);
                sr.angle = 0;
            }
            else
            {
                if (sr.angle < 0)
                {
                    sr.key.RotateAngle(sr.axis, 3);
                    sr.angle += 3;
                }
                else if (sr.angle > 0)
                {
                    sr.key.RotateAngle(sr.axis, -3);
                    sr.angle -= 3;
                }
            }
            // A finished entry is removed. Because i is always the last index, i == 0 means the
            // list is now empty, and only then is STOP cleared.
            if (sr.angle == 0)
            {
                m.TargetAngles.RemoveAt(i);
                if (i == 0) m.STOP = false;
            }
        }

        /// <summary>
        /// Pops the link's most recently queued move and forces the selection onto it, so the
        /// manager move and the mirror act on the popped key and center.
        /// </summary>
        private void MoveToTargetPosition(ManagerLink l)
        {
            ManagerLink.SelfRotateMove srm = l.TargetAnglesPosition.Pop();
            _cs.linkSpawner.ForcedSelect(l, srm.key, srm.center);

            // The move goes to the selected manager, which ForcedSelect has just set from srm.key.
            l.SelectedManager.PositionTarget(srm.dposition, null);

            if (srm.domirroring)
            {
                l.Mirroring(srm.center, srm.axis);
            }
            // A non-zero axis and angle are handed to the spawner, where LineRotationStrategy
            // turns them off in 45-degree steps. Otherwise, if this was the last queued move, the
            // link's scripted run ends here.
            if (srm.axis != Vector3.zero && srm.angle != 0)
            { //旋轉向量有值代表仍要旋轉，因為旋轉完一個pool代表結束
                _cs.rotationAxis = srm.axis;
                _cs.targetAngle = srm.angle;
            }
            else if (l.startR && l.TargetAnglesPosition.Count == 0)
            {
                l.startR = false;
                l.LOCK = true;
            }
        }
    }

    /// <summary>
    /// Drains one creation or reaction per call, which spreads prefab instantiation and link
    /// reactions over successive frames. Once the queue is empty it feeds the scripted SelfSelected
    /// steps instead.
    /// </summary>
    public class NoLaggingUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public NoLaggingUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            LinkSpawner ls = _cs.linkSpawner;
            if (ls.noLagging.Count > 0)
            {
                NoLagging nl = ls.noLagging.Dequeue();
                if (nl.doreaction == -1)
                {
                    // The prefab must carry a ManagerLink component. The new link gets its title
                    // and level from the queued entry and is appended, so LINKS keeps the order in
                    // which Create queued the entries.
                    ManagerLink createTarg = UnityEngine.Object.Instantiate(ls.objectLinkPrefab).GetComponent<ManagerLink>();
                    createTarg.Create(nl.title, nl.levelH);
                    ls.LINKS.Add(createTarg);
                }
                else
                {
                    // The index came from the counter in Reaction, so it is this link's position
                    // in LINKS.
                    ls.LINKS[nl.doreaction].Reaction(nl.doreaction);
                }
                return true;
            }
            else
            {
                // Scripted steps wait until every link is locked, so each link has finished its
                // own reaction before the next step starts.
                if (ls.TargetSelected.Count > 0)
                {
                    foreach (ManagerLink nle in ls.LINKS)
                    {
                        if (!nle.LOCK)
                        {
                            return false;
                        }
                    }

                    SelfSelected ss = ls.TargetSelected.Pop();
                    ls.ForcedSelect(ss.leader, ss.key, ss.center);
                    // Moves the newly selected link by dposition, then sets the spawner's axis and
                    // angle for the rotation rules. Entries that only rotate move by zero.
                    ls.SelectedLink.PositionTarget(ss.dposition, null);
                    _cs.rotationAxis = ss.axis;
                    _cs.targetAngle = ss.angle;
                    // Sets waitSize to 10, the same value the key strategies use after starting a
                    // reaction.
                    _cs.waitSize = 10;

                    return true;
                }
            }
            return false;
        }
    }

    private class L_DownStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;

        public L_DownStrategy(CubeSpawner cs)
        {
            _cs = cs;
        }

        /// <summary>
        /// Advances to the next link and reacts at the first level that is still unlocked, the link
        /// first and then its selected manager. It then refreshes the axis lines for whatever pool
        /// is now selected.
        /// </summary>
        public void Execute()
        {
            _cs.mouseText.text = "";

            _cs.linkSpawner.GetNext();
            // Reaction(-1) rebuilds the link and clears its selected manager, so the last line passes
            // a missing manager on as no selection. If LINKS is empty, SelectedLink stays null and
            // this throws.
            if (!_cs.linkSpawner.SelectedLink.LOCK)
            {
                _cs.linkSpawner.SelectedLink.Reaction(-1);
                _cs.waitSize = 10;
            }
            else if (!_cs.linkSpawner.SelectedLink.SelectedManager.LOCK)
            {
                _cs.linkSpawner.SelectedLink.SelectedManager.Reaction();
                _cs.waitSize = 10;
            }

            _cs.ShowAxisLines(_cs.linkSpawner.SelectedLink.SelectedManager == null ? null : _cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool);
        }
    }

    private class M_DownStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;

        public M_DownStrategy(CubeSpawner cs)
        {
            _cs = cs;
        }

        /// <summary>
        /// Advances the manager within the current link, or selects a link first if none is chosen.
        /// If the manager that is now selected is unlocked, it gets its reaction.
        /// </summary>
        public void Execute()
        {
            _cs.mouseText.text = "";
            if (_cs.linkSpawner.SelectedLink==null)
            {
                _cs.linkSpawner.GetNext();
            }
            else
            {
                _cs.linkSpawner.SelectedLink.GetNext();
            }
            // LinkSpawner.GetNext fills in a missing manager and pool. The manager access here
            // depends on a manager being selected after the branch above.
            if (!_cs.linkSpawner.SelectedLink.SelectedManager.LOCK)
            {
                _cs.linkSpawner.SelectedLink.SelectedManager.Reaction();
                _cs.waitSize = 10;
            }

            _cs.ShowAxisLines(_cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool);
        }
    }

    private class N_DownStrategy : CubeSpawner.IStrategy
    {
        private CubeSpawner _cs;

        public N_DownStrategy(CubeSpawner cs)
        {
            _cs = cs;
        }

        /// <summary>
        /// Advances at the deepest level already selected: picks a link if none is chosen, a
        /// manager if the link has none, and otherwise the next pool within the manager.
        /// </summary>
        public void Execute()
        {
            _cs.mouseText.text = "";

            if (_cs.linkSpawner.SelectedLink==null)
            {
                _cs.linkSpawner.GetNext();
            }
            else
            {
                if (_cs.linkSpawner.SelectedLink.SelectedManager==null)
                {
                    _cs.linkSpawner.SelectedLink.GetNext();
                }
                else
                {
                    _cs.linkSpawner.SelectedLink.SelectedManager.GetNext();
                }
            }

            _cs.ShowAxisLines(_cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool);
        }
    }

    /// <summary>
    /// Runs its strategy on the A key only when a link, a manager and a pool are all selected.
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
            if (Input.GetKeyDown(KeyCode.A) && _cs.linkSpawner.SelectedLink != null && _cs.linkSpawner.SelectedLink.SelectedManager != null && _cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool != null)
            {
                _execute.Execute();
                return true;
            }
            return false;
        }
    }

    private class FindFulcrumUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public FindFulcrumUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        /// <summary>
        /// On a middle-button click, casts a ray from the mouse through the main camera. The
        /// fulcrum is cleared first, so a miss, or a hit on nothing managed, leaves no fulcrum.
        /// </summary>
        public bool IsMatch()
        {
            if (Input.GetMouseButtonDown(2))
            {
                _cs.fulcrum = null;

                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    // Pools are matched by the hit collider's name, so several pools across
                    // managers can match. The closest one to the hit point is kept.
                    string bullsEye = hit.collider.name;
                    Debug.Log($"擊中位置：{hit.point}，存在物件：{bullsEye}");

                    float closeTo = float.PositiveInfinity;
                    foreach (ManagerLink nle in _cs.linkSpawner.LINKS)
                    {
                        foreach (PoolManager m in nle.MANAGERS)
                        {
                            CubePool targCP = m.GetElementByName(bullsEye);
                            if(targCP!=null)
                            {
                                Vector3 center = targCP.GetTransformPosition();
                                // Distance is the sum of axis differences (Manhattan distance).
                                // For example, a hit at (0, 0, 0) and a center at (1, -2, 3) give
                                // 6. Because the test is a strict less-than, the first pool found
                                // wins a tie.
                                float distance = Math.Abs(hit.point.x - center.x) + Math.Abs(center.y - hit.point.y) + Math.Abs(center.z - hit.point.z);
                                if (distance < closeTo)
                                {
                                    closeTo = distance;
                                    _cs.fulcrum = targCP;
                                }
                            }
                        }
                    }

                    if (_cs.fulcrum != null)
                    {
                        Vector3 center = _cs.fulcrum.GetTransformPosition();
                        Debug.Log($"({center.x}, {center.y}, {center.z})");
                    }
                }
                else
                {
                    Debug.Log("沒有擊中任何物件。");
                }

                // Every middle click counts as a match, even a miss, so no later rule runs in that
                // call.
                return true;
            }
            return false;
        }
    }

    private class Return_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public Return_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        /// <summary>
        /// Runs Reaction only while the spawner is unlocked. Reaction locks it, so pressing Return
        /// again does nothing until D or Destroy clears the lock.
        /// </summary>
        public bool IsMatch()
        {
            if (Input.GetKeyDown(KeyCode.Return) && !_cs.linkSpawner.LOCK)
            {
                _cs.linkSpawner.Reaction();
                _cs.waitSize = 10;
                return true;
            }
            return false;
        }
    }

    private class I_DownUpdateRule : CubeSpawner.IUpdateRule
    { //mirroring
        private CubeSpawner _cs;

        public I_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        public bool IsMatch()
        {
            // Mirroring needs a chosen axis, and the selected link or manager locked, as the
            // mirror acts only then. Any axis other than forward or right is labelled "up" in the
            // record.
            if (Input.GetKeyDown(KeyCode.I) && _cs.linkSpawner.SelectedLink!=null && _cs.linkSpawner.SelectedLink.SelectedManager!=null && _cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool!=null && _cs.rotationAxis!=Vector3.zero && (_cs.linkSpawner.SelectedLink.LOCK || _cs.linkSpawner.SelectedLink.SelectedManager.LOCK))
            {
                string rotationPlane = "up";
                if (_cs.rotationAxis == Vector3.forward)
                {
                    rotationPlane = "forward";
                }
                else if (_cs.rotationAxis == Vector3.right)
                {
                    rotationPlane = "right";
                }

                _cs.linkSpawner.SelectedLink.Mirroring(_cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool, _cs.rotationAxis);

                // The record text has the form "id:plane:mirroring", for example
                // "...:forward:mirroring" when the rotation axis is Vector3.forward.
                _cs.record.Push($"{_cs.linkSpawner.IDstring}:{rotationPlane}:mirroring");
                _cs.ShowRecord(new CubeSpawner.Step { controllerP = _cs.linkSpawner.RecordPool, controllerM = _cs.linkSpawner.RecordManager, controllerL = _cs.linkSpawner.RecordLink, doType = CubeSpawner.StepDoType.mirroring, doAxis = _cs.rotationAxis });

                return true;
            }
            return false;
        }
    }

    private class W_DownUpdateRule : CubeSpawner.IUpdateRule
    {
        private CubeSpawner _cs;

        public W_DownUpdateRule(CubeSpawner cs)
        {
            _cs = cs;
        }

        /// <summary>
        /// Saves the selected pool's current position as a position step without moving anything,
        /// so B can later return the pool to this spot.
        /// </summary>
        public bool IsMatch()
        {
            if (Input.GetKeyDown(KeyCode.W) && _cs.linkSpawner.SelectedLink!=null && _cs.linkSpawner.SelectedLink.SelectedManager!=null && _cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool!=null)
            {
                Vector3 targetPosition = _cs.linkSpawner.SelectedLink.SelectedManager.SelectedPool.GetTransformPosition();

                _cs.record.Push($"{_cs.linkSpawner.IDstring}:({targetPosition.x}, {targetPosition.y}, {targetPosition.z})");
                _cs.ShowRecord(new CubeSpawner.Step { controllerP = _cs.linkSpawner.RecordPool, controllerM = _cs.linkSpawner.RecordManager, controllerL = _cs.linkSpawner.RecordLink, doType = CubeSpawner.StepDoType.position, targetPosition = targetPosition });

                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Resets the caption, floor count and cursor, and replaces LINKS with an empty list. Links
    /// appear only later, as NoLaggingUpdateRule dequeues the entries queued here. levelH counts up
    /// from 0 in queue order; "DNA 2A-2T", for example, queues four links at levels 0 to 3. An
    /// unrecognised caption queues nothing. The queue is not cleared here, which Destroy does.
    /// </summary>
    public void Create(string caption, int floorNumber = 1)
    {
        _caption = caption;
        _floorNumber = floorNumber;
        _index = 0;
        LINKS = new List<ManagerLink>();
        int jug = 0;
        switch (_caption)
        {
            case "buckminsterfullerene":
                noLagging.Enqueue(new NoLagging { title = "1.buckminsterfullerene", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "2.buckminsterfullerene", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "3.buckminsterfullerene", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "4.buckminsterfullerene", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "5.buckminsterfullerene", levelH = jug++ });
                break;
            case "DNA A-T":
                noLagging.Enqueue(new NoLagging { title = "1.dATP", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "1.dTTP", levelH = jug++ });
                break;
            case "DNA 2A-2T":
                noLagging.Enqueue(new NoLagging { title = "1.dATP", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "1.dTTP", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "2.dATP", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "2.dTTP", levelH = jug++ });
                break;
            case "DNA C-G":
                noLagging.Enqueue(new NoLagging { title = "1.dCTP", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "1.dGTP", levelH = jug++ });
                break;
            case "DNA 2C-2G":
                noLagging.Enqueue(new NoLagging { title = "1.dCTP", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "1.dGTP", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "2.dCTP", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "2.dGTP", levelH = jug++ });
                break;
            // The link count depends on the floor number: 1 or 2 gives four links, 3 gives six and
            // 4 or more gives eight. Reaction relies on these indices.
            case "A DNA":
                noLagging.Enqueue(new NoLagging { title = "1.dATP", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "1.dTTP", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "1.dCTP", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "1.dGTP", levelH = jug++ });
                if (floorNumber > 2)
                {
                    noLagging.Enqueue(new NoLagging { title = "2.dATP", levelH = jug++ });
                    noLagging.Enqueue(new NoLagging { title = "2.dTTP", levelH = jug++ });
                    if (floorNumber > 3)
                    {
                        noLagging.Enqueue(new NoLagging { title = "2.dCTP", levelH = jug++ });
                        noLagging.Enqueue(new NoLagging { title = "2.dGTP", levelH = jug++ });
                    }
                }
                break;
            // A floor number of 2 or less gives two links, 3 gives three and 4 or more gives four.
            case "B DNA":
                noLagging.Enqueue(new NoLagging { title = "1.DNA A-T\'", levelH = jug++ });
                noLagging.Enqueue(new NoLagging { title = "1.DNA C-G\'", levelH = jug++ });
                if (floorNumber > 2)
                {
                    noLagging.Enqueue(new NoLagging { title = "2.DNA A-T\'", levelH = jug++ });
                    if (floorNumber > 3)
                    {
                        noLagging.Enqueue(new NoLagging { title = "2.DNA C-G\'", levelH = jug++ });
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Returns 0 for a null LINKS, so Draw, GetNext, Reaction and Destroy are safe to call before
    /// Create.
    /// </summary>
    public int Count() => LINKS == null ? 0 : LINKS.Count;
    public void Draw()
    {
        if (Count() > 0)
        {
            foreach (ManagerLink l in LINKS)
            {
                l.Draw();
            }
        }
    }
    /// <summary>
    /// Round-robin selection. With three links and _index at 3, the index wraps to 0, LINKS[0] is
    /// selected and _index becomes 1. A missing manager, and then a missing pool, is filled in by
    /// advancing the link and then the manager.
    /// </summary>
    public void GetNext()
    {
        if (Count() == 0)
        {
            return;
        }
        if (_index >= LINKS.Count)
        {
            _index = 0;
        }
        selectedLink = LINKS[_index++];
        if (selectedLink.SelectedManager==null)
        {
            selectedLink.GetNext();
        }
        if (selectedLink.SelectedManager.SelectedPool==null)
        {
            selectedLink.SelectedManager.GetNext();
        }
    }
    /// <summary>
    /// Runs once per unlock. It queues a reaction for every unlocked link and pushes the scripted
    /// step series for the caption. It indexes LINKS directly, so every link queued by Create must
    /// already exist in LINKS, with at least one manager and pool each.
    /// </summary>
    public void Reaction()
    {
        if (!LOCK && Count() > 0)
        {
            int c = 0;
            // The counter goes up for every link, so the index it enqueues for an unlocked link is
            // that link's position in LINKS.
            foreach (ManagerLink nle in LINKS)
            {
                if (!nle.LOCK)
                {
                    noLagging.Enqueue(new NoLagging { doreaction = c });
                }
                c++;
            }

            // Entries are pushed from the highest link down, so they pop from LINKS[0] upward.
            // Within each link, rotations pop before that link's move. For "DNA A-T", the pops
            // run: LINKS[0] move, LINKS[1] turn up 180, LINKS[1] turn forward -90, LINKS[1] move.
            switch (_caption)
            {
                case "buckminsterfullerene":
                    TargetSelected.Push(new SelfSelected { leader = LINKS[4], key = LINKS[4].MANAGERS[0], center = LINKS[4].MANAGERS[0].POOLS[0], dposition = new Vector3(0, 25, -50) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[4], key = LINKS[4].MANAGERS[0], center = LINKS[4].MANAGERS[0].POOLS[0], axis = Vector3.right, angle = 135 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], dposition = new Vector3(0, -25, -50) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], axis = Vector3.right, angle = -135 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[2], key = LINKS[2].MANAGERS[0], center = LINKS[2].MANAGERS[0].POOLS[0], dposition = new Vector3(0, 25, -25) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[2], key = LINKS[2].MANAGERS[0], center = LINKS[2].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 45 });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[2], key = LINKS[2].MANAGERS[0], center = LINKS[2].MANAGERS[0].POOLS[0], axis = Vector3.right, angle = 90 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], dposition = new Vector3(0, -25, -25) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = -45 });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.right, angle = -90 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[0], key = LINKS[0].MANAGERS[0], center = LINKS[0].MANAGERS[0].POOLS[0], dposition = new Vector3(0, 0, 0) });
                    break;
                case "DNA A-T":
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], dposition = new Vector3(-8, -11, 24) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = -90 });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.up, angle = 180 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[0], key = LINKS[0].MANAGERS[0], center = LINKS[0].MANAGERS[0].POOLS[0], dposition = new Vector3(-13, -10, 29) });
                    break;
                case "DNA 2A-2T":
                    TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], dposition = new Vector3(9, -6, 54) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = -45 });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], axis = Vector3.up, angle = 180 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[2], key = LINKS[2].MANAGERS[0], center = LINKS[2].MANAGERS[0].POOLS[0], dposition = new Vector3(15, -10, 59) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[2], key = LINKS[2].MANAGERS[0], center = LINKS[2].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 45 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], dposition = new Vector3(-8, -11, 24) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = -90 });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.up, angle = 180 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[0], key = LINKS[0].MANAGERS[0], center = LINKS[0].MANAGERS[0].POOLS[0], dposition = new Vector3(-13, -10, 29) });
                    break;
                case "DNA C-G":
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], dposition = new Vector3(-17, -10, 35) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = -90 });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.up, angle = 180 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[0], key = LINKS[0].MANAGERS[0], center = LINKS[0].MANAGERS[0].POOLS[0], dposition = new Vector3(-17, -20, 34) });
                    break;
                case "DNA 2C-2G":
                    TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], dposition = new Vector3(-13, -5, 65) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = -45 });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], axis = Vector3.up, angle = 180 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[2], key = LINKS[2].MANAGERS[0], center = LINKS[2].MANAGERS[0].POOLS[0], dposition = new Vector3(13, -8, 64) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[2], key = LINKS[2].MANAGERS[0], center = LINKS[2].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 45 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], dposition = new Vector3(-17, -10, 35) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = -90 });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.up, angle = 180 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[0], key = LINKS[0].MANAGERS[0], center = LINKS[0].MANAGERS[0].POOLS[0], dposition = new Vector3(-17, -20, 34) });
                    break;
                case "A DNA":
                    // These thresholds match those in Create, so LINKS[4] to LINKS[7] are only
                    // referenced when Create queued those links.
                    if (_floorNumber > 2)
                    {
                        if (_floorNumber > 3)
                        {
                            TargetSelected.Push(new SelfSelected { leader = LINKS[7], key = LINKS[7].MANAGERS[0], center = LINKS[7].MANAGERS[0].POOLS[0], dposition = new Vector3(-35, 37, 66) });
                            TargetSelected.Push(new SelfSelected { leader = LINKS[7], key = LINKS[7].MANAGERS[0], center = LINKS[7].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 90 });

                            TargetSelected.Push(new SelfSelected { leader = LINKS[7], key = LINKS[7].MANAGERS[0], center = LINKS[7].MANAGERS[0].POOLS[0], dposition = new Vector3(40.5f, -39, 60) });
                            TargetSelected.Push(new SelfSelected { leader = LINKS[7], key = LINKS[7].MANAGERS[0], center = LINKS[7].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = -45 });
                            TargetSelected.Push(new SelfSelected { leader = LINKS[7], key = LINKS[7].MANAGERS[0], center = LINKS[7].MANAGERS[0].POOLS[0], axis = Vector3.up, angle = 180 });

                            TargetSelected.Push(new SelfSelected { leader = LINKS[6], key = LINKS[6].MANAGERS[0], center = LINKS[6].MANAGERS[0].POOLS[0], dposition = new Vector3(41, -40, 59) });
                            TargetSelected.Push(new SelfSelected { leader = LINKS[6], key = LINKS[6].MANAGERS[0], center = LINKS[6].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 90 });

                            TargetSelected.Push(new SelfSelected { leader = LINKS[6], key = LINKS[6].MANAGERS[0], center = LINKS[6].MANAGERS[0].POOLS[0], dposition = new Vector3(15, 2, 59) });
                            TargetSelected.Push(new SelfSelected { leader = LINKS[6], key = LINKS[6].MANAGERS[0], center = LINKS[6].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 45 });
                        }

                        TargetSelected.Push(new SelfSelected { leader = LINKS[5], key = LINKS[5].MANAGERS[0], center = LINKS[5].MANAGERS[0].POOLS[0], dposition = new Vector3(22, -13, 83) });
                        TargetSelected.Push(new SelfSelected { leader = LINKS[5], key = LINKS[5].MANAGERS[0], center = LINKS[5].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 90 });

                        TargetSelected.Push(new SelfSelected { leader = LINKS[5], key = LINKS[5].MANAGERS[0], center = LINKS[5].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = -90 });
                        TargetSelected.Push(new SelfSelected { leader = LINKS[5], key = LINKS[5].MANAGERS[0], center = LINKS[5].MANAGERS[0].POOLS[0], axis = Vector3.up, angle = 180 });

                        TargetSelected.Push(new SelfSelected { leader = LINKS[4], key = LINKS[4].MANAGERS[0], center = LINKS[4].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 90 });
                        TargetSelected.Push(new SelfSelected { leader = LINKS[4], key = LINKS[4].MANAGERS[0], center = LINKS[4].MANAGERS[0].POOLS[0], dposition = new Vector3(35, -29, 89) });
                    }

                    TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], dposition = new Vector3(-4, 1, 67) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = -45 });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], axis = Vector3.up, angle = 180 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[2], key = LINKS[2].MANAGERS[0], center = LINKS[2].MANAGERS[0].POOLS[0], dposition = new Vector3(15, 2, 59) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[2], key = LINKS[2].MANAGERS[0], center = LINKS[2].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 45 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], dposition = new Vector3(-8, -10, 24) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = -90 });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.up, angle = 180 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[0], key = LINKS[0].MANAGERS[0], center = LINKS[0].MANAGERS[0].POOLS[0], dposition = new Vector3(-13, -10, 29) });
                    break;
                case "B DNA":
                    if (_floorNumber > 2)
                    {
                        if (_floorNumber > 3)
                        {
                            TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], dposition = new Vector3(25, -44, 45) });
                            TargetSelected.Push(new SelfSelected { leader = LINKS[3], key = LINKS[3].MANAGERS[0], center = LINKS[3].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 135 });
                        }

                        TargetSelected.Push(new SelfSelected { leader = LINKS[2], key = LINKS[2].MANAGERS[0], center = LINKS[2].MANAGERS[0].POOLS[0], dposition = new Vector3(5, -15.5f, 15) });
                        TargetSelected.Push(new SelfSelected { leader = LINKS[2], key = LINKS[2].MANAGERS[0], center = LINKS[2].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 90 });
                    }

                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], dposition = new Vector3(21, -5.5f, -15) });
                    TargetSelected.Push(new SelfSelected { leader = LINKS[1], key = LINKS[1].MANAGERS[0], center = LINKS[1].MANAGERS[0].POOLS[0], axis = Vector3.forward, angle = 45 });

                    TargetSelected.Push(new SelfSelected { leader = LINKS[0], key = LINKS[0].MANAGERS[0], center = LINKS[0].MANAGERS[0].POOLS[0], dposition = new Vector3(0, 1, -45) });
                    break;
            }
            // Locks the spawner even when the caption matched no case, so Return stays inactive
            // until D or Destroy.
            LOCK = true;
        }
    }
    public void Destroy()
    { //切換物件時清除
        // The lock is cleared so that a newly created set can run Reaction again, and queued
        // creations, reactions and scripted selections go with the old links. Calling this with
        // no links does nothing, which also leaves LOCK unchanged.
        if (Count() > 0)
        {
            LOCK = false;
            selectedLink = null;
            noLagging.Clear();
            TargetSelected.Clear();
            foreach (ManagerLink l in LINKS)
            {
                // Each link runs its own Destroy before the list is emptied, and the list object
                // itself is kept.
                l.Destroy();
            }
            LINKS.Clear();
        }
    }
}
