/*
 * Drives the player's ball. In each running frame it turns mouse drags into a sideways offset of
 * the child "GameObject" within ±3.5, moves the whole object toward the next path point, keeps the
 * attached camera in step, and spins the ball and its effect. Pickups and hits set the isWudi,
 * isHudun, isSlow and isSpeed states; these force fixed speeds or block setSpeed until one-shot
 * timers clear them. SetCamera must run before BeginGame and Update, because both use the camera
 * and the drag target it stores. cameraPos is written to the camera every frame, so other camera
 * moves have to feed into it.
 */
using FairyGUI;
using Game.RunBall.Scripts.UI;
using DG.Tweening;
using UnityEngine;

namespace Game.RunBall.Scripts
{
    public class My : Car
    {

        public bool isWudi = false;
        public bool isHudun = false;
        public bool isSlow = false;

        private Vector3 V = new Vector3(0f, 0f, 0f);

        public GameObject camera;
        private float cameraOffset = -10f;

        //无敌特效旋转角度
        private Vector3 effectRotate = new Vector3(0, 0, 20f);
        private Vector3 finalEffectRot = new Vector3(0, 0, 0);

        //摄像机原始y
        private float oriCameraY = 0f;

        private Vector3 cameraPos;
        private Vector3 movePos;
        private Transform dragGameObject;
        private bool isClickCube;
        /// <summary>
        /// Anchor set by onDown, so that a drag continues from the ball's current x instead of
        /// jumping to the pointer.
        /// </summary>
        private float offset;
        private float percent = 1.2f;

        private Transform cameraPar;

        public My()
        {
        }

        public override void BeginGame()
        {
            onDown();
            base.BeginGame();
        }

        public void setEffectHide()
        {
            gameObject.transform.Find("GameObject/Effect").gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets speed to 200 and shows the effect tinted yellow. After 9 s resetSpeed drops speed
        /// back to 60, and after 10 s closeWudi ends the state, so the ball slows one second before
        /// it loses protection. While isWudi is set, setSpeed ignores every call.
        /// </summary>
        public void setWudi()
        {
            GameObject.Find("ADManager").GetComponent<ADManager>().ShockPhone();
            isWudi = true;
            myBallV = 200;
            speedMaxOri = 200;
            speedMax = 200;
            addSpeedMax = 220;

            gameObject.transform.Find("GameObject/Effect").gameObject.SetActive(true);
            gameObject.transform.Find("GameObject/Effect/Effect").gameObject.GetComponent<MeshRenderer>().material.SetColor("_color", new Color(1, 1, 0));
            FairyGUI.Timers.inst.Add(9f, 1, this.resetSpeed);
            FairyGUI.Timers.inst.Add(10f, 1, this.closeWudi);
        }

        private void closeWudi(object param)
        {
            // The shield shares this effect object, so the effect stays visible while isHudun is
            // set.
            if (!this.isHudun)
            {
                transform.Find("GameObject/Effect").gameObject.SetActive(false);
            }
            isWudi = false;
            Debug.Log("aaaaaaaaaaaaaaaaaaaaaaa");
        }

        private void resetSpeed(object param)
        {
            myBallV = 60;
            speedMaxOri = 60;
            speedMax = 60;
            addSpeedMax = 70;
            Debug.Log("bbbbbbbbbbbbbbbbbbbbbbbb");
        }

        /// <summary>
        /// Sets speed to 60 and blocks setSpeed for 20 s through isSlow. closeSlow only clears the
        /// flag, so speed stays as it is until setSpeed is next called.
        /// </summary>
        public void setSlow()
        {
            isSlow = true;
            myBallV = 60;
            speedMaxOri = 60;
            speedMax = 60;
            addSpeedMax = 70;

            FairyGUI.Timers.inst.Add(20f, 1, this.closeSlow);
        }

        /// <summary>
        /// Shows the shared effect in green and lasts until a cube hit. Unlike setWudi, it sets no
        /// timer and changes no speed.
        /// </summary>
        public void setSHudun()
        {
            isHudun = true;
            gameObject.transform.Find("GameObject/Effect").gameObject.SetActive(true);
            gameObject.transform.Find("GameObject/Effect").gameObject.GetComponent<MeshRenderer>().material.SetColor("_color", new Color(0.52f, 1, 0));
        }

        private void closeSlow(object param)
        {
            isSlow = false;
        }

        public override void setSpeed(int value1, int value2)
        {
            if (!isWudi && !isSlow)
            {
                base.setSpeed(value1, value2);
            }
        }

        /// <summary>
        /// Reparents the camera under this object so it follows the ball. Also records the camera's
        /// local position, and its Y as the height that the Y tweens return to.
        /// </summary>
        public void SetCamera(GameObject camera)
        {
            this.camera = camera;
            cameraPar = camera.transform.parent;
            camera.transform.parent = transform;
            cameraPos = camera.transform.localPosition;
            oriCameraY = cameraPos.y;
            dragGameObject = transform.Find("GameObject").transform;
        }

        private void Update()
        {
            if (Time.timeScale == 0) return;
            if (gameBegin)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    onDown();
                }
                if (Input.GetMouseButtonUp(0))
                {
                    stopMove();
                }
                if (isClickCube)
                {
                    onMove();
                }
                // Keeps the collider on the dragged child: x follows the drag offset and y follows
                // the ball's height, because only the child moves sideways.
                colliderCenter = transform.Find("GameObject/Sphere").transform.localPosition;
                GetComponent<SphereCollider>().center = new Vector3(transform.Find("GameObject").transform.localPosition.x, colliderCenter.y, 0);


                // Eases the current speed toward speedMax by one per frame; for example, going
                // from 200 down to 60 takes 140 frames.
                if (myBallV < speedMax)
                {
                    myBallV++;
                }
                else if (myBallV > speedMax)
                {
                    myBallV--;
                }
                if (pathPoint != null && pathPoint.Count > 1)
                {
                    Vector3 origin = this.transform.position;
                    Vector3 target = (pathPoint[1] as Transform).position + offsetY;
                    // The direction is fixed once per segment, toward pathPoint[1] plus offsetY,
                    // and reused until that point is passed.
                    if (!setRot)
                    {
                        setRot = true;
                        V = target - origin;
                        Vector3 v2 = V.normalized;
                        V = v2;
                        // The step is scaled so that myBallV 60 moves one unit per frame and 200
                        // moves about 3.33 units, with no frame-time factor.
                        V = V * myBallV / 60;
                    }
                    transform.Translate(V);
                    Vector3 v3 = new Vector3();
                    v3 = target - transform.position;
                    v3 = v3.normalized;
                    // Once the target lies behind the forward axis it counts as passed: the first
                    // point is dropped and pathPoint[1] becomes the next target. With only one
                    // point left, this block stops running and the ball stops moving.
                    if (Vector3.Dot(this.transform.forward, v3) < 0 && pathPoint.Count > 0)
                    {
                        pathPoint.RemoveAt(0);
                        setRot = false;
                    }
                }

                // Pulls the camera back 0.2 per frame while speed is boosted, from -10 to about
                // -14 in 20 frames. Once speedMax equals speedMaxOri again, it returns 0.1 per
                // frame, taking about 40 frames.
                if (speedMax > speedMaxOri && cameraOffset > -14)
                {
                    cameraOffset -= 0.2f;
                }
                else if (speedMax == speedMaxOri && cameraOffset < -10f)
                {
                    cameraOffset += 0.1f;
                }
                cameraPos.z = cameraOffset;

                // This write overwrites any direct camera move every frame, which is why the Y
                // tweens copy their value back through updateCamY.
                camera.transform.localPosition = cameraPos;


                if (transform.Find("GameObject/Effect").gameObject.activeSelf)
                {
                    finalEffectRot = transform.Find("GameObject/Effect").transform.localEulerAngles + effectRotate;
                    transform.Find("GameObject/Effect").transform.localEulerAngles = finalEffectRot;
                }

                // Skins 10 and 11 spin at half the normal rate, and isWudi or isSpeed multiplies
                // either rate by 1.5.
                if (UserManager.GetInst().currentSkin != 11 && UserManager.GetInst().currentSkin != 10)
                {
                    if (isWudi || isSpeed)
                    {
                        transform.Find("GameObject/Sphere").transform.Rotate(new Vector3(30.6f, 0, 0));
                    }
                    else
                    {
                        transform.Find("GameObject/Sphere").transform.Rotate(new Vector3(20.4f, 0, 0));
                    }
                }
                else
                {
                    if (isWudi || isSpeed)
                    {
                        transform.Find("GameObject/Sphere").transform.Rotate(new Vector3(15.3f, 0, 0));
                    }
                    else
                    {
                        transform.Find("GameObject/Sphere").transform.Rotate(new Vector3(10.2f, 0, 0));
                    }
                }

            }
        }

        protected override void OnTriggerEnterWithCube()
        {
            if (!isWudi && !isHudun)
            {
                base.OnTriggerEnterWithCube();
                onDestroy();
            }
            // The shield absorbs the hit. Its effect hides at once, but isHudun stays set for one
            // more second, so any hit in that second is absorbed too. Invoke finds onCloseHudun by
            // name, so renaming the method breaks this.
            if (!isWudi && isHudun)
            {
                transform.Find("GameObject/Effect").gameObject.SetActive(false);
                Invoke("onCloseHudun", 1);
            }
        }

        private void onCloseHudun()
        {
            isHudun = false;
        }

        private void onDestroy()
        {
            if (!gameBegin)
            {
                return;
            }
            gameBegin = false;
            camera.transform.parent = cameraPar;
            EventManager.GetInstance.DispatchEvent("GameOver", null);
        }

        /// <summary>
        /// Chooses offset so that onMove maps the current pointer to the child's current x. For
        /// example, with width 750, child x 0 and pointer 300: percent is 1.2 and offset is 360 -
        /// 375 = -15. Moving the pointer to 400 then gives -3.5 + 495/750*7 ≈ 1.12, about 0.0112
        /// units per pixel.
        /// </summary>
        private void onDown()
        {
            percent = 1.2f * GRoot.inst.width / 750;
            offset = Input.mousePosition.x * percent - (3.5f + dragGameObject.localPosition.x) * GRoot.inst.width / 7;
            isClickCube = true;
        }

        private void stopMove()
        {
            isClickCube = false;
        }
        bool isOutLine = false;

        private void onMove()
        {
            if (isClickCube)
            {
                float mousePos = Input.mousePosition.x * percent - offset;
                movePos.x = -3.5f + mousePos / GRoot.inst.width * 7.0f;
                if (movePos.x > 3.5f)
                {
                    isOutLine = true;
                    movePos.x = 3.5f;
                }
                if (movePos.x < -3.5f)
                {
                    isOutLine = true;
                    movePos.x = -3.5f;
                }

                movePos.y = dragGameObject.localPosition.y;
                movePos.z = dragGameObject.localPosition.z;
                dragGameObject.localPosition = movePos;
                // The camera follows at half the ball's offset and rolls 1.3 degrees per unit,
                // reaching ±4.55 at the edges.
                cameraPos.x = movePos.x * 0.5f;
                camera.transform.localEulerAngles = new Vector3(0, 0, movePos.x * 1.3f);


                // Re-anchoring at the edge means a reversed drag moves the ball at once, without
                // first crossing back over the distance dragged past the edge.
                if (isOutLine)
                {
                    isOutLine = false;
                    percent = 1.2f * GRoot.inst.width / 750;
                    offset = Input.mousePosition.x * percent - (3.5f + dragGameObject.localPosition.x) * GRoot.inst.width / 7;
                    isClickCube = true;
                }

            }
        }

        protected override void OnTriggerEnterWithDJ()
        {
            setWudi();
            Invoke("onDestroyDJ", 0.1f);
        }

        private void onDestroyDJ()
        {
            EventManager.GetInstance.DispatchEvent("DJDestroy", null);
        }

        protected override void OnTriggerEnterWithShape(GameObject other)
        {
            // Each named plane tweens its own cubes over 0.5 s when the ball enters its shape
            // trigger. Plane12 instead lowers the camera 0.7 below its start over 0.2 s.
            if (other.transform.parent.name == "Plane10")
            {
                other.transform.parent.Find("Cube5").GetChild(0).DOLocalMoveY(-0.84f, 0.5f);
            }
            else if (other.transform.parent.name == "Plane2")
            {
                other.transform.parent.Find("Cube2").GetChild(0).DOLocalMoveY(-0.5f, 0.5f);
            }
            else if (other.transform.parent.name == "Plane14")
            {
                other.transform.parent.Find("Cube5").GetChild(0).DOLocalMoveX(-2f, 0.5f);
                other.transform.parent.Find("Cube5").GetChild(1).DOLocalMoveX(2f, 0.5f);
            }
            else if (other.transform.parent.name == "Plane18")
            {
                other.transform.parent.Find("Cube5").GetChild(0).DOLocalMoveX(-1f, 0.5f);
                other.transform.parent.Find("Cube5").GetChild(1).DOLocalMoveX(1f, 0.5f);
            }
            else if (other.transform.parent.name == "Plane19")
            {
                other.transform.parent.Find("Cube5").GetChild(0).DOLocalMoveX(-3f, 0.5f);
                other.transform.parent.Find("Cube5").GetChild(1).DOLocalMoveX(3f, 0.5f);
            }
            else if (other.transform.parent.name == "Plane12")
            {
                camera.transform.DOLocalMoveY(oriCameraY - 0.7f, 0.2f).onUpdate = updateCamY;
            }
            // Any other shape restores the camera height if it was lowered. onUpdate copies the
            // tweened y into cameraPos so that Update does not overwrite it.
            if (other.transform.parent.name != "Plane12" && cameraPos.y != oriCameraY)
            {
                camera.transform.DOLocalMoveY(oriCameraY, 0.2f).onUpdate = updateCamY;
            }
        }

        private void updateCamY()
        {
            cameraPos.y = camera.transform.localPosition.y;
        }

        protected override void OnTriggerEnterWithSpeed()
        {
            // Widens the field of view to 70 over 0.5 s; OnTimer tweens it back to 60.
            isSpeed = true;
            base.OnTriggerEnterWithSpeed();
            DOTween.To(() => camera.GetComponent<Camera>().fieldOfView, x => camera.GetComponent<Camera>().fieldOfView = x, 70f, 0.5f);
            EventManager.GetInstance.DispatchEvent("PlayEffect", null);
            ADManager.Instance.ShockPhone();
        }

        protected override void OnTimer(object param)
        {
            base.OnTimer(param);
            DOTween.To(() => camera.GetComponent<Camera>().fieldOfView, x => camera.GetComponent<Camera>().fieldOfView = x, 60f, 0.5f);
            EventManager.GetInstance.DispatchEvent("StopEffect", null);
        }
    }
}
