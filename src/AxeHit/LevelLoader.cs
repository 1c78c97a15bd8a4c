/*
 * Small scene behaviours for the axe game. GameController turns a left click into a thrown axe: it
 * converts the click to world space, shifts it down by axeOffset, rejects points at or above
 * upperTouchLimit, reports the throw to ButtonCanvas through Axed and spawns the axe there; its
 * static uiDisabled flag, set from ButtonCanvas's exit events, blocks all throws. HongBaoFloat
 * flies in from a random side and then bounces inside a box derived from the screen until it is
 * stopped. The remaining classes handle timed self-destruction, the exit dialog and loading a
 * level named by a button's label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace AxeHit
{
    public class DestroySelf : MonoBehaviour
    {
        /// <summary>
        /// Seconds from Start until this object is destroyed.
        /// </summary>
        public float lifeline;

        void Start()
        {
            Destroy(gameObject, lifeline);
        }
    }

    public class ExitCtrl : MonoBehaviour
    {
        public void OnConfirmBtnClick()
        {
            AndroidManager.ApplicationExit();
        }

        public void OnCancelBtnClick()
        {
            gameObject.SetActive(false);
        }
    }

    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Static, so all instances share one flag and it keeps its value across scene loads;
        /// ButtonCanvas sets it from the exit events and mirrors it in its mask panel.
        /// </summary>
        public static bool uiDisabled;

        public GameObject axe;
        /// <summary>
        /// World units subtracted from the click's y, so the axe spawns below the touch point.
        /// </summary>
        public float axeOffset = 0.6f;
        public float upperTouchLimit = 3.5f;

        private ButtonCanvas bc;

        void Start()
        {
            bc = GameObject.FindGameObjectWithTag("ButtonCanvas").GetComponent<ButtonCanvas>();
        }

        void Update()
        {
            if (uiDisabled) return; // click is rejected if dialog is opened
            // A click counts only while ButtonCanvas has axes left, no loss recorded and no win
            // committed.
            if (Input.GetMouseButtonDown(0) && !bc.axeOver && !bc.lose && !bc.finished)
            {
                Vector3 mousePosition = Input.mousePosition;
                // ScreenToWorldPoint uses z as the distance from the camera, so the point is taken
                // 1 unit in front of it.
                mousePosition.z = 1f;

                Vector3 worldPoint = Camera.main.ScreenToWorldPoint(mousePosition); // from screen to world
                worldPoint = new Vector3(worldPoint.x, worldPoint.y - axeOffset, worldPoint.z);


                if (worldPoint.y < upperTouchLimit)     // make sure user doesn't throw axe to the button canvas
                {
                    // The counter drops before the axe is spawned, and the HongBaoFloat chance
                    // inside Axed is rolled on this same click.
                    bc.Axed();
                    GameObject clone;
                    clone = Instantiate(axe, worldPoint, Quaternion.identity);
                    clone.GetComponentInChildren<AxeController>().clickPosition = worldPoint;
                }
            }
        }
    }

    public class HongBaoFloat : MonoBehaviour
    {
        public int id;
        public float cash;
        public bool isFlying;
        private const float floatVelocityNormalized = 0.3f;
        private float floatVelocity;
        private Vector3 velocity;
        private Vector3 pos;
        private Vector3 pos1;
        private Vector3 pos2;
        /// <summary>
        /// False while the packet flies in from outside the box. Without it the edge checks would
        /// flip it straight back out, since it starts beyond an edge.
        /// </summary>
        private bool canTurnDirect;

        void Update()
        {
            if (!isFlying)
                return;

            if (canTurnDirect)
            {
                // Edges are checked before moving, and the matching velocity component flips
                // whenever the position is at or past a bound.
                if (pos.x >= pos2.x || pos.x <= pos1.x)
                {
                    velocity.x *= -1f;
                }
                if (pos.y >= pos2.y || pos.y <= pos1.y)
                {
                    velocity.y *= -1f;
                }
            }
            else
            {
                // Bouncing is enabled only once the position is strictly inside the box on both
                // axes.
                if (pos.x < pos2.x && pos.x > pos1.x && pos.y < pos2.y && pos.y > pos1.y)
                {
                    canTurnDirect = true;
                }
            }
            pos += velocity * Time.deltaTime;
            this.transform.position = pos;
        }

        public void StopFly()
        {
            isFlying = false;
        }

        public void FlyIn()
        {
            List<GameObject> list = new List<GameObject>();
            list.AddRange(GameObject.FindGameObjectsWithTag("Danger"));
            list.AddRange(GameObject.FindGameObjectsWithTag("Target"));
            list.AddRange(GameObject.FindGameObjectsWithTag("Boss"));
            // With no Danger, Target or Boss objects, the packet is never positioned or set
            // flying.
            if (list.Count < 1)
                return;

            float z = float.MaxValue;
            foreach (var t in list)
            {
                if (t.transform.position.z < z)
                {
                    z = t.transform.position.z;
                }
            }
            // The packet sits 0.3 below the smallest z among those objects.
            z -= floatVelocityNormalized;

            // The box spans the full screen width between 10% and 75% of its height, then is inset
            // 0.4 units on each side and raised 0.5 units at the bottom.
            var p1 = new Vector2(0f, Screen.height * 0.1f);
            var p2 = new Vector2(Screen.width, Screen.height * 0.75f);
            pos1 = Camera.main.ScreenToWorldPoint(p1);
            pos1.z = z;
            pos1.x += 0.4f;
            pos1.y += 0.5f;
            pos2 = Camera.main.ScreenToWorldPoint(p2);
            pos2.z = z;
            pos2.x -= 0.4f;

            // Speed is 30% of the box width per second; a box 10 units wide gives 3 units per
            // second.
            floatVelocity = (pos2.x - pos1.x) * floatVelocityNormalized;

            float y = Random.Range(pos1.y, pos2.y);
            bool isLeft = Random.Range(0f, 1f) < 0.5f;  // 飞入方向
            // The packet starts 1 unit outside the chosen side.
            float x = isLeft ? (pos1.x - 1f) : (pos2.x + 1f);
            pos = new Vector3(x, y, z);

            // Integer Random.Range excludes the upper bound, so the angle is 30 to 59 degrees.
            float ang = Random.Range(30, 60) * Mathf.Deg2Rad;
            Vector3 v = new Vector3(Mathf.Cos(ang), Mathf.Sin(ang), 0f);
            if (!isLeft)
            {
                // 右侧飞入，需要取反，试图飞向左方
                v.x *= -1;
            }
            // Starting above the middle it heads downward, otherwise upward, so it crosses into
            // the box.
            if (pos.y > (pos2.y + pos1.y) / 2f)
            {
                // 飞向上方，需要取反
                v.y *= -1;
            }
            velocity = v * floatVelocity;

            this.transform.position = pos;
            isFlying = true;
        }
    }

    public class LevelNumber : MonoBehaviour
    {
        /// <summary>
        /// The click listener is registered only when this is called, and each call adds another
        /// one.
        /// </summary>
        public void LevelLoadFunction()
        {
            GetComponent<Button>().onClick.AddListener(LevelSelect);
        }

        public void LevelSelect()
        {
            // The child Text's label is used as the scene name, so level buttons must be captioned
            // with a loadable scene name.
            SceneManager.LoadScene(GetComponentInChildren<Text>().text);
        }
    }
}
