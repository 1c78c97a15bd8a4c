/*
 * Drives a computer-controlled ball racer. Each frame it eases its speed toward speedMax, steps
 * along a queue of waypoint Transforms and rolls its sphere mesh, while a sideways offset on the
 * child named "GameObject" moves it between lanes. When a shape trigger is entered, it probes
 * ahead on layer 8 at lateral offsets from -3 to 3, picks a clear offset and tweens the child
 * there; marker children named Jump, Speed or NoSpeed can override that choice. Removal is
 * requested by dispatching "RemoveItem" 0.1 s after the waypoints run out or turn invalid, after a
 * cube trigger, or after role has stayed in front for ten checks in a row. Update and the shape
 * handler do nothing while gameBegin is false, and initRole must supply role before 60 frames of
 * play.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Game.RunBall.Scripts.UI;
using UnityEngine;
	
namespace Game.RunBall.Scripts{
	public class Player : Car
	{

        /// <summary>
        /// Object the behind check compares against. Update reads its position every 60th frame, so
        /// initRole has to run before then.
        /// </summary>
        public GameObject role;

        /// <summary>
        /// Per-frame step toward the head waypoint. It is computed once per waypoint while setRot
        /// is false and reused until that waypoint is passed, so a speed change only takes effect
        /// at the next waypoint.
        /// </summary>
        Vector3 V = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// Skin number chosen in BeginGame. It names the texture, and the values 10 and 11 halve
        /// the roll rate in Update.
        /// </summary>
        float skinFlag;
        protected Rigidbody rb;
        /// <summary>
        /// Snapshot of the child GameObject's local position. Its y and z are reused as the fixed
        /// parts of every sideways tween target, and CheckSpecial reads them.
        /// </summary>
        Vector3 moveLRPos = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Frame counter that wraps at 60 to pace the behind check.
        /// </summary>
        int checkTick = 0;
        /// <summary>
        /// Consecutive checks in which role was in front; any check where it was not resets this to
        /// 0.
        /// </summary>
        int behindTick = 0;

        /// <summary>
        /// BoxColliders gathered by GetAllBox; the list is cleared before each refill.
        /// </summary>
        ArrayList checkBoxArr = new ArrayList();

        /// <summary>
        /// Sets addSpeedMax to 40 at construction, before any Unity callback runs.
        /// </summary>
        public Player()
        {
            addSpeedMax = 40;
        }


        public override void BeginGame()
        {
            // Mathf.Ceil of a float in [1, 20] gives a whole number up to 20. As a float it still
            // prints without decimals, so 7 becomes "Texture/skin_7".
            skinFlag = Mathf.Ceil(Random.Range(1f, 20f));

            gameObject.transform.Find("GameObject/Sphere").GetComponent<MeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture2D>("Texture/skin_" + skinFlag));
            gameObject.transform.Find("GameObject/Sphere").GetComponent<MeshRenderer>().material.SetFloat("_power", 2.45f);
            rb = gameObject.GetComponent<Rigidbody>();

            colliderCenter = gameObject.transform.Find("GameObject").transform.localPosition;
            // The collider center takes the child's lateral x and the sphere's local height, with
            // z at 0, so hits follow the ball after a sideways shift. Update repeats this every
            // frame while tweens move the child.
            gameObject.GetComponent<SphereCollider>().center = new Vector3(colliderCenter.x, gameObject.transform.Find("GameObject/Sphere").transform.localPosition.y, 0);

            base.BeginGame();

        }

        /// <summary>
        /// Stores the object that the behind check in Update measures against.
        /// </summary>
        public void initRole(GameObject my)
        {
            role = my;
        }


        /// <summary>
        /// Current head waypoint, re-read from pathPoint each frame.
        /// </summary>
        Transform obj;
        void Update()
        {
            if (gameBegin == false) return;

            colliderCenter = gameObject.transform.Find("GameObject").transform.localPosition;
            gameObject.GetComponent<SphereCollider>().center = new Vector3(colliderCenter.x, gameObject.transform.Find("GameObject/Sphere").transform.localPosition.y, 0);
            // Speed moves one unit per frame toward speedMax instead of jumping, e.g. from 30 to a
            // speedMax of 40 in ten frames.
            if (myBallV < speedMax)
            {
                myBallV++;
            }
            else if (myBallV > speedMax)
            {
                myBallV--;
            }

            if (pathPoint != null && pathPoint.Count > 0)
            {
                obj = pathPoint[0] as Transform;
                // Unity's bool conversion of a Transform is false when it is null or destroyed, so
                // a waypoint removed from the scene ends the run just like an empty list.
                if ((bool)obj == true)
                {
                    var selfPos = this.transform.position;
                    var nextPos = (pathPoint[0] as Transform).position + offsetY;

                    if (setRot == false)
                    {
                        setRot = true;
                        V = nextPos - selfPos;
                        V = V.normalized;
                        // The step is per frame and is not scaled by Time.deltaTime: with myBallV
                        // 30 the ball moves 30 / 60 = 0.5 units each frame.
                        V = V * (float)myBallV / 60f;
                    }
                    gameObject.transform.Translate(V);

                    var devPos = new Vector3();
                    devPos = nextPos - this.transform.position;
                    devPos = devPos.normalized;
                    // A waypoint counts as passed once it lies behind the forward direction
                    // (negative dot product). It is dropped and setRot is cleared, so the next
                    // frame aims V at the new head.
                    if (Vector3.Dot(this.transform.forward, devPos) < 0 && pathPoint.Count > 0)
                    {
                        pathPoint.RemoveAt(0);
                        setRot = false;
                    }
                }
                else
                {
                    gameBegin = false;
                    // Clearing gameBegin first makes later frames return early, so removal is
                    // scheduled only once. Invoke finds the method by name, so the string must
                    // match onDestroy.
                    Invoke("onDestroy", 0.1f);
                }
            }
            else
            {
                gameBegin = false;
                Invoke("onDestroy", 0.1f);
            }

            checkTick++;
            // Counted after the path step; every 60th frame (about once a second at 60 fps) the
            // behind check runs.
            if(checkTick == 60)
            {
                checkTick = 0;
                //检测是否再 玩家的后面
                Vector3 pyPos = role.transform.position - this.transform.position;
                pyPos = pyPos.normalized;
                // A positive dot product means role lies ahead of this ball. behindTick keeps
                // rising past 10, so the removal is scheduled only on the tenth check in a row
                // unless a check in between resets the count.
                if (Vector3.Dot(this.transform.forward, pyPos) > 0)
                {
                    behindTick++;
                    if(behindTick == 10)
                    {
                        Invoke("onDestroyCreat", 0.1f);
                    }
                }else
                {
                    behindTick = 0;
                }
            }

            //动画

            if (skinFlag != 11 && skinFlag != 10)
            {
                // Roll is in degrees per frame about local x: 30.6 with isSpeed and 20.4 without,
                // a ratio of 1.5. The branch for skins 10 and 11 uses half of each (15.3 and
                // 10.2).
                if (isSpeed == true)
                {
                    gameObject.transform.Find("GameObject/Sphere").transform.Rotate(new Vector3(30.6f, 0, 0));
                }
                else
                {
                    gameObject.transform.Find("GameObject/Sphere").transform.Rotate(new Vector3(20.4f, 0, 0));
                }
            }
            else
            {
                if (isSpeed == true)
                {
                    gameObject.transform.Find("GameObject/Sphere").transform.Rotate(new Vector3(15.3f, 0, 0));
                }
                else
                {
                    gameObject.transform.Find("GameObject/Sphere").transform.Rotate(new Vector3(10.2f, 0, 0));
                }
            }

        }

    
        /// <summary>
        /// A cube hit ends this racer. gameBegin is cleared at once so Update and the shape handler
        /// stop, and removal follows 0.1 s later.
        /// </summary>
        protected override void OnTriggerEnterWithCube()
        {
            base.OnTriggerEnterWithCube();

            gameBegin = false;
            Invoke("onDestroy", 0.1f);
        }

        /// <summary>
        /// Asks the "RemoveItem" listeners to remove this racer, passing its GameObject as the
        /// event data.
        /// </summary>
        void onDestroy()
        {
            EventManager.GetInstance.DispatchEvent("RemoveItem", gameObject);
        }

        /// <summary>
        /// Dispatches the same event as onDestroy; the behind check schedules it by name.
        /// </summary>
        void onDestroyCreat()
        {

            Debug.Log("bbbbbbbbbbbbbbdddddddddddddd");
            EventManager.GetInstance.DispatchEvent("RemoveItem", gameObject);


        }

        /// <summary>
        /// Builds the world-space center of one probe box. begin is the lateral offset, i is the
        /// position on the lateral axis, value is the position on the travel axis, and y is fixed
        /// at 0.5. With direction 0, a ball at x 4, z 10 probing offset -1 gets (4 - 1, 0.5, 10 +
        /// 0.5 + 0.5) = (3, 0.5, 11). Direction values other than 0 to 3 use the direction 0
        /// formula.
        /// </summary>
        Vector3 GetCheckPoint(float begin, float i, float value)
        {

            if (direction == 0)
            {
                return new Vector3(i + begin, 0.5f, value + 0.5f);
            }
            else if (direction == 1)
            {
                return new Vector3(value + 0.5f, 0.5f, (i - begin));
            }
            else if (direction == 2)
            {
                return new Vector3(i - begin, 0.5f, value - 0.5f);
            }
            else if (direction == 3)
            {
                return new Vector3(value - 0.5f, 0.5f, (i + begin));
            }

            return new Vector3(i + begin, 0.5f, value + 0.5f);
        }

        /// <summary>
        /// Finds the first child of sp whose leading run of letters is exactly "Cube", so "Cube
        /// (2)" and "Cube2" match and "Cubes" does not. It then adds each of that object's
        /// children's BoxCollider to checkBoxArr; for a child without one, it adds the BoxCollider
        /// of each of that child's own children.
        /// </summary>
        void GetAllBox(Transform sp)
        {
            GameObject cube = null;
            for(var child = 0; child < sp.transform.childCount; child++)
            {
                if(RegUtil.Match(sp.transform.GetChild(child).name, @"[a-zA-Z]*") == "Cube")
                {
                    cube = sp.transform.GetChild(child).gameObject;
                    break;
                }

            }

            if(cube != null)
            {
                for(var child2 = 0; child2 < cube.transform.childCount; child2++)
                {
                    if(cube.transform.GetChild(child2).GetComponent<BoxCollider>() != null)
                    {
                        checkBoxArr.Add(cube.transform.GetChild(child2).GetComponent<BoxCollider>());
                    }
                    else
                    {
                        for (var childs = 0; childs < cube.transform.GetChild(child2).childCount; childs++)
                        {
                            checkBoxArr.Add(cube.transform.GetChild(child2).GetChild(childs).GetComponent<BoxCollider>());
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Picks a sideways offset for the child GameObject that keeps the ball clear of what lies
        /// ahead. Every clear probe offset becomes a candidate, and the final choice is tweened.
        /// </summary>
        protected override void OnTriggerEnterWithShape(GameObject other)
        {
            if (gameBegin == false) return;
            var posTempArr = new ArrayList();
            // Mask for layer 8 alone; QueryTriggerInteraction.Collide keeps trigger colliders in
            // the results.
            int layer = 1 << 8;
            var findValue = transform.Find("GameObject").transform.localPosition.x;
            bool getPosValue = false;
            bool leftValue = false;
            bool rightValue = false;
            // The child's local z only steers the choice below: negative prefers a clear offset on
            // the left, positive on the right, and zero takes the nearest one.
            float check_offset_z = transform.Find("GameObject").transform.localPosition.z;
            float getValue = 0;


            moveLRPos = gameObject.transform.Find("GameObject").transform.localPosition;
            // moveLRPos is refreshed just above because CheckSpecial builds its targets from its y
            // and z. A marker match skips the whole scan.
            if (CheckSpecial(other) == true) return;

            checkBoxArr.Clear();
            GetAllBox(other.transform.parent);
           
            var _value = 0f;
            var i = 0f;
            var z = 0f;
            var out_z = 0f;
            byte tempIndex = 0;
            _value = findValue;
            i = _value;
            // The axes swap with direction: for 0 and 2, z holds the travel-axis position and
            // out_z the x position; for 1 and 3 it is the reverse.
            if (direction == 0 || direction == 2)
            {
                z = transform.position.z;
                out_z = transform.position.x;
            }
                
            else
            {
                z = transform.position.x;
                out_z = transform.position.z;
            }
          

            //检索前方
            for (; i >= -3; i -= 0.1f)
            {
                // Left probes have half-width 1, while the right scan uses 0.5. Only colliders
                // that GetFrontCollider keeps count as blocking.
                Collider[] hitColliders = Physics.OverlapBox(GetCheckPoint(i, out_z, z + 0.5f), GetCheckBody(1), Quaternion.identity, layer, QueryTriggerInteraction.Collide);
                List<Collider> allColliderValue = GetFrontCollider(hitColliders);

                // i equals _value only on the first pass. If that probe at the current offset is
                // clear, the scan stops there with getPosValue set; otherwise every later clear
                // probe is kept.
                if (i == _value && allColliderValue.Count == 0)
                {
                    posTempArr.Add(i);
                    leftValue = true;
                    getPosValue = true;
                    break;
                }
                else if (allColliderValue.Count == 0)
                {
                    posTempArr.Add(i);
                    leftValue = true;
                }

                tempIndex++;
            }


            tempIndex = 0;
            // Repeats the scan upward from the current offset to 3, with the narrower probe.
            for (i = _value; i <= 3; i += 0.1f)
            {
                Collider[] hitColliders = Physics.OverlapBox(GetCheckPoint(i, out_z, z + 0.5f), GetCheckBody(0.5f), Quaternion.identity, layer, QueryTriggerInteraction.Collide);
                List<Collider> allColliderValue = GetFrontCollider(hitColliders);
                if (i == _value && allColliderValue.Count <= 0)
                {
                    posTempArr.Add(i);
                    leftValue = true;
                    getPosValue = true;
                    break;
                }
                else if (allColliderValue.Count <= 0)
                {
                    posTempArr.Add(i);
                    rightValue = true;
                }

                tempIndex++;
            }
          


            if (posTempArr.Count > 0)
            {
                // posTempArr[0] is the first offset recorded. It is the current offset when the
                // left scan stopped on its first probe; otherwise it is the first clear left
                // offset, or the right scan's current offset if the left found none.
                if (getPosValue == true)
                {
                    //优先处理 当前格子值
                    getValue = (float)posTempArr[0];
                }
                else
                {
                    //左检索

                    if (check_offset_z < 0 && leftValue == true)
                    {
                        // leftMax becomes the clear offset just below the current one, and every
                        // clear offset up to 0.5 below it is a candidate. For example, current 0.5
                        // with clear offsets from -0.6 downward gives leftMax -0.6 and candidates
                        // from about -0.6 to -1.1, one picked at random.
                        ArrayList tempLeftArr = new ArrayList();
                        float leftMax = -10;
                        for (var _i = 0; _i < posTempArr.Count; _i++)
                        {
                            if ((float)posTempArr[_i] < findValue && (float)posTempArr[_i] > leftMax)
                            {
                                leftMax = (float)posTempArr[_i];
                            }
                        }

                        for (var _i = 0; _i < posTempArr.Count; _i++)
                        {
                            if ((float)posTempArr[_i] <= leftMax && (float)posTempArr[_i] >= (leftMax - 0.5))
                            {
                                tempLeftArr.Add((float)posTempArr[_i]);
                            }
                        }
                        getValue = (float)tempLeftArr[Random.Range(0, tempLeftArr.Count - 1)];
                    }
                    else if (check_offset_z > 0 && rightValue == true)
                    {
                        // Mirror of the left case: the smallest clear offset above the current
                        // one, then those up to 0.5 above it.
                        ArrayList tempLeftArr = new ArrayList();
                        float leftMax = 10;
                        for (var _i = 0; _i < posTempArr.Count; _i++)
                        {
                            if ((float)posTempArr[_i] > findValue && (float)posTempArr[_i] < leftMax)
                            {
                                leftMax = (float)posTempArr[_i];
                            }
                        }

                        for (var _i = 0; _i < posTempArr.Count; _i++)
                        {
                            if ((float)posTempArr[_i] >= leftMax && (float)posTempArr[_i] <= (leftMax + 0.5))
                            {
                                tempLeftArr.Add((float)posTempArr[_i]);
                            }
                        }
                        getValue = (float)tempLeftArr[Random.Range(0, tempLeftArr.Count - 1)];
                    }
                    else
                    {
                        // Otherwise the clear offset nearest the current one, on either side,
                        // starts a 0.5-wide window toward larger offsets.
                        ArrayList tempLeftArr = new ArrayList();
                        float leftMax = 10;
                        for (var _i = 0; _i < posTempArr.Count; _i++)
                        {
                            if (Mathf.Abs(((float)posTempArr[_i] - findValue)) < Mathf.Abs(leftMax - findValue))
                            {
                                leftMax = ((float)posTempArr[_i]);
                            }
                        }

                        for (var _i = 0; _i < posTempArr.Count; _i++)
                        {
                            if ((float)posTempArr[_i] >= leftMax && (float)posTempArr[_i] <= (leftMax + 0.5f))
                            {
                                tempLeftArr.Add((float)posTempArr[_i]);
                            }
                        }
                        getValue = (float)tempLeftArr[Random.Range(0, tempLeftArr.Count - 1)];
                    }
                }

            }

            moveLRPos = gameObject.transform.Find("GameObject").transform.localPosition;
            // Tween time shrinks as speed grows: 5 / myBallV, e.g. 0.125 s at speed 40. When
            // nothing was clear, getValue stays 0 and the ball moves to the center.
            gameObject.transform.Find("GameObject").DOLocalMove(new Vector3(getValue, moveLRPos.y, moveLRPos.z), 5f / (float)myBallV);
        }

        /// <summary>
        /// Half-extents for Physics.OverlapBox: value across the lateral axis, 1 vertically and
        /// checkDistance along the travel axis, with x and z swapped for directions 1 and 3.
        /// </summary>
        Vector3 GetCheckBody(float value)
        {
            if (direction == 0)
            {
                return new Vector3(value, 1, checkDistance);
            }
            else if (direction == 1)
            {
                return new Vector3(checkDistance, 1, value);
            }
            else if (direction == 2)
            {
                return new Vector3(value, 1, checkDistance);
            }
            else if (direction == 3)
            {
                return new Vector3(checkDistance, 1, value);
            }

            return new Vector3(value, 1, checkDistance);
        }

        /// <summary>
        /// Returns true after starting a 0.1 s tween to a marker child's local x. A Jump child
        /// takes priority. A Speed child is taken when a 0–1 draw exceeds 0.5; otherwise a NoSpeed
        /// child is taken if present. If there is no NoSpeed child and the draw fails, it returns
        /// false and the normal scan runs.
        /// </summary>
        bool CheckSpecial(GameObject other)
        {
            if (other.transform.Find("Jump") != null)
            {
                var _value = other.transform.Find("Jump").transform.localPosition.x;
                gameObject.transform.Find("GameObject").DOLocalMove(new Vector3(_value, moveLRPos.y, moveLRPos.z), 0.1f);
                return true;
            }
            else if (other.transform.Find("Speed") != null)
            {
                if (Random.Range(0f, 1f) > 0.5)
                {
                    var _value = other.transform.Find("Speed").transform.localPosition.x;
                    gameObject.transform.Find("GameObject").DOLocalMove(new Vector3(_value, moveLRPos.y, moveLRPos.z), 0.1f);
                    return true;
                }
                else if (other.transform.Find("NoSpeed") != null)
                {
                    var _value = other.transform.Find("NoSpeed").transform.localPosition.x;
                    gameObject.transform.Find("GameObject").DOLocalMove(new Vector3(_value, moveLRPos.y, moveLRPos.z), 0.1f);
                    return true;
                }
            }

            return false;


        }
        /// <summary>
        /// Keeps the colliders whose transform lies ahead, where self minus collider gives a
        /// negative dot with forward. Facing +z from z 0, a collider at z 2 is kept and one at z -1
        /// is not.
        /// </summary>
        List<Collider> GetFrontCollider(Collider[] arr)
        {
            var listarr = new List<Collider>();
            foreach (var _collider in arr)
            {
                Vector3 devPos = transform.position - _collider.transform.position;
                if (Vector3.Dot(transform.forward, devPos.normalized) < 0)
                {
                    listarr.Add(_collider);
                }
            }
            return listarr;
        }
    }
}
