using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FairyGUI;

namespace Game.RunBall.Scripts
{
    /// <summary>
    /// Base ball controller that routes trigger contacts, by the leading letters of the other
    /// collider's name, to virtual handlers for subclasses to override; the base class itself acts
    /// only on speed pads and jump pads.
    /// </summary>
    public class Car : MonoBehaviour
    {
        public System.Collections.ArrayList pathPoint = new System.Collections.ArrayList();
        public int myBallV = 60;
        /// <summary>
        /// Baseline cap that speedMax falls back to when a boost ends; addSpeedMax is the cap used
        /// while boosted.
        /// </summary>
        public int speedMaxOri = 60;
        public int speedMax = 60;
        public int addSpeedMax = 70;

        protected Vector3 colliderCenter = new Vector3(0, 0, 0);
        protected Vector3 offsetY = new Vector3(0, 0.5f, 0);

        protected bool gameBegin;
        /// <summary>
        /// Scaled height of the last "Plane" box entered, e.g. localScale.y 2 and size.y 0.5 give
        /// 1.
        /// </summary>
        protected float checkDistance;
        protected bool isSpeed;

        Vector3 pos;

        protected bool setRot;

        protected int direction;

        public virtual void BeginGame()
        {
            this.gameBegin = true;
        }

        /// <summary>
        /// Copies element by element, so later changes to the caller's list do not alter this path.
        /// </summary>
        public void SetPathPoint(System.Collections.ArrayList arr)
        {
            this.pathPoint = new System.Collections.ArrayList();
            foreach (var item in arr)
            {
                this.pathPoint.Add(item);
            }

        }
        public void AddPathPoint(Transform item)
        {
            this.pathPoint.Add(item);
        }

        void OnTriggerEnter(Collider other)
        {
            // Switches on the text RegUtil.Match extracts from the name with pattern [a-zA-Z]*;
            // names that match no case are ignored.
            switch (RegUtil.Match(other.name, "[a-zA-Z]*"))
            {
                case "Plane":
                    // Requires Plane objects to carry a BoxCollider, since the cast result is used
                    // directly.
                    checkDistance = other.transform.localScale.y * (other as BoxCollider).size.y;
                    OnTriggerEnterWithShape(other.gameObject);
                    break;
                case "Speed":
                    OnTriggerEnterWithSpeed();
                    break;
                case "Jump":
                    OnTriggerEnterWithJump();
                    break;
                case "Cube":
                    OnTriggerEnterWithCube();
                    break;
                case "CubeMesh":
                    OnTriggerEnterWithCube();
                    break;
                case "DJ":
                    OnTriggerEnterWithDJ();
                    break;
            }
        }

        protected virtual void OnTriggerEnterWithCube()
        {

        }

        protected virtual void OnTriggerEnterWithDJ()
        {

        }

        protected virtual void OnTriggerEnterWithSpeed()
        {
            this.speedMax = this.addSpeedMax;
            // FairyGUI timer: one call to OnTimer after 3 seconds, which restores the baseline
            // cap.
            Timers.inst.Add(3, 1, OnTimer);
        }

        protected virtual void OnTimer(object obj)
        {
            this.speedMax = this.speedMaxOri;
            this.isSpeed = false;
        }

        public virtual void setSpeed(int value1, int value2)
        {
            // The baseline changes only when no boost is active: with speedMax 70 and speedMaxOri
            // 60, setSpeed(50, 80) only sets addSpeedMax to 80.
            if (this.speedMax == this.speedMaxOri)
            {
                this.speedMax = value1;
                this.speedMaxOri = value1;
            }
            this.addSpeedMax = value2;
        }

        protected virtual void OnTriggerEnterWithShape(GameObject other)
        {
            
        }

        void OnTriggerEnterWithJump()
        {
            if (this.gameObject != null && this.gameObject.transform != null)
            {
                // pos holds the sphere's starting x and z, which both tween steps reuse.
                pos = this.transform.Find("GameObject/Sphere").transform.localPosition;
                // Raises the sphere to local y 1.5 over 0.1 s, then chains the descent.
                this.transform.Find("GameObject/Sphere").DOLocalMove(new Vector3(pos.x, 1.5f, pos.z), 0.1f).onComplete = OnTriggerEnterWithJumpMid;
            }
        }

        void OnTriggerEnterWithJumpMid()
        {
            if (this.gameObject != null && this.gameObject.transform != null)
            {
                // Lowers the sphere to local y 0 over another 0.1 s.
                this.transform.Find("GameObject/Sphere").DOLocalMove(new Vector3(pos.x, 0, pos.z), 0.1f).onComplete = OnTriggerEnterWithJumpEnd;
            }
        }

        void OnTriggerEnterWithJumpEnd()
        {
            if (this.gameObject != null)
            {
                if (this.gameObject.transform != null)
                {
                }
            }
        }
    }
}
