/*
 * Handles a fired bullet's lifetime and what it hits. Each bullet removes itself after three
 * seconds unless a hit removes it sooner. Trigger hits are matched by substrings of the other
 * object's name: obstacles are knocked out of their tower, diamonds add persistent gem counts, and
 * treasures lose health. Each of these changes the counters on GameManager's shared instance that
 * LevelScript polls to decide when a tower is cleared. Solid collisions with a "Stop" object
 * either record a super-bullet hit or end the run, and the static isEnterStop flag keeps the fail
 * flow from opening twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    /// <summary>
    /// When true, any trigger hit records SuperCollisionType 1, and a Stop collision records 2
    /// instead of ending the game.
    /// </summary>
    public bool isSuperBullet = false;
    /// <summary>
    /// Start runs as a coroutine and caps each bullet's life at three seconds, so a bullet that
    /// hits nothing is still removed.
    /// </summary>
    IEnumerator Start()
    {
        Debug.Log("aaaaBulletScriptStart");
        yield return new WaitForSeconds(3);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Does the same delayed removal as Start but after 0.9 seconds; it takes effect only when
    /// passed to StartCoroutine.
    /// </summary>
    IEnumerator DestroyGameobj()
    {
        Debug.Log("aaaaBulletScriptDestroyGameobj");
        yield return new WaitForSeconds(0.9f);
        Destroy(this.gameObject);
    }
    void collideDiamond(Collider incoming)
    {
        Debug.Log("aaaaBulletScriptcollideDiamond");
        // The sound manager may be absent, so the sound plays only when its static instance
        // exists.
        if (SoundManager._soundManager)
        {
            SoundManager._soundManager.play("Diamond");
        }
        Debug.Log("aaaaBulletScriptcollideDiamond111");
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first diamond ever stores 1;
        // "Gem" and "diamondNum" persist across sessions, while GameManager.score is a static
        // in-memory count.
        PlayerPrefs.SetInt("Gem", PlayerPrefs.GetInt("Gem") + 1);
        GameManager.score++;
        GameUI._Instance.showScore();
        Debug.Log("aaaaBulletScriptcollideDiamond22222");
        PlayerPrefs.SetInt("diamondNum", PlayerPrefs.GetInt("diamondNum") + 1);
        GameUI._Instance.showDiamondNum();
        // Both the diamond and the bullet are destroyed, so one bullet cannot collect twice.
        Destroy(incoming.gameObject);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Spawns the player's jianshePrefab effect two units behind the bullet on z, tilted -90 on x
    /// and turned to the "Player" object's y angle, then tints its particles.
    /// </summary>
    void createJianShen()
    {
        Debug.Log("aaaaBulletScriptcollidecreateJianShen111");
        GameObject child = (GameObject)Instantiate(GameObject.FindObjectOfType<PlayerController>().jianshePrefab, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z -2f), Quaternion.Euler(new Vector3(-90, GameObject.Find("Player").transform.localEulerAngles.y, 0)));
        // The int overload of Random.Range excludes its upper bound, so colorindex is 0 to 4 and
        // one of the five colour cases runs.
        int colorindex = UnityEngine.Random.Range(0, 5);
        Debug.Log("aaaaBulletScriptcollidecreateJianShen22");
        switch (colorindex)
        {
            case 0:
                child.transform.GetComponent<ParticleSystem>().startColor = new Color(0f, 0.72156864f, 0.972549f, 1f);
                return;
            case 1:
                child.transform.GetComponent<ParticleSystem>().startColor = new Color(0.23921569f, 0.94509804f, 0.38431373f, 1f);
                return;
            case 2:
                child.transform.GetComponent<ParticleSystem>().startColor = new Color(0.94509804f, 0.21960784f, 0.5882353f, 1f);
                return;
            case 3:
                child.transform.GetComponent<ParticleSystem>().startColor = new Color(0.6627451f, 0.2627451f, 0.91764706f, 1f);
                return;
            case 4:
                child.transform.GetComponent<ParticleSystem>().startColor = new Color(0.9529412f, 0.23137255f, 0.5411765f, 1f);
                return;
            default:
                return;
        }
    }
    void OnTriggerEnter(Collider incoming)
    {
        Debug.Log("aaaaBulletScriptcollOnTriggerEnter11111");

        // Destroy is deferred to the end of the frame, so after a super bullet records type 1, the
        // name checks below still run for the same hit.
        if (isSuperBullet)
        {
            Debug.Log("aaaaBulletScriptcollOnTriggerEnter222222222");
            GameManager.SuperCollisionType = 1;
            Destroy(this.gameObject);
            Debug.Log("aaaaBulletScriptcollOnTriggerEnter333");
        }

        //检测碰撞到的物体名称是否有障碍物字样
        if (incoming.name.Contains("Obstacle"))
        {
            Debug.Log("aaaaBulletScriptcollOnTriggerEnter4444");
            createJianShen();
            //动画更改
            LeanTween.moveLocalY(incoming.transform.parent.gameObject, incoming.transform.parent.transform.position.y - 1f, 0.004f).setEaseInSine();
            incoming.transform.position += new Vector3(0, 1, 0);
            // Adding ObstacleDestroy runs its OnEnable at once, which detaches the obstacle and
            // swaps its shader; its Start then fades the obstacle and destroys it.
            incoming.gameObject.AddComponent<ObstacleDestroy>();
            // Each obstacle lowers both level counters by one; GameManager.Update clamps
            // CurrentObstaclestoDestroy at zero.
            GameManager._gameManager.ObstaclesDestroyed++;
            GameManager._gameManager.CurrentObstaclestoDestroy--;
            GameManager._gameManager.CurrentTotalDestroy--;
            GameManager.score++;
            Debug.Log("aaaaBulletScriptcollOnTriggerEnter5555");
            GameUI._Instance.showScore();
            PlayerPrefs.SetInt("Shots", PlayerPrefs.GetInt("Shots") + 1); 
            // Detaching lowers the tower's childCount, which LevelScript.LateUpdate reads to tell
            // whether the tower is empty.
            incoming.transform.parent = null;

            Destroy(this.gameObject);
            Debug.Log("aaaaBulletScriptcollOnTriggerEnter6666");
        }
        // These are separate ifs, so a name containing several of the tested words runs every
        // matching branch.
        if (incoming.name.Contains("Diamond"))
        {
            Debug.Log("aaaaBulletScriptcollOnTriggerEnter7777");
            collideDiamond(incoming);
            // A diamond counts toward the tower total but not toward CurrentObstaclestoDestroy.
            GameManager._gameManager.CurrentTotalDestroy--;
        }
        if (incoming.name.Contains("Treasure"))
        {
            Debug.Log("aaaaBulletScriptcollOnTriggerEnter888");
            // Spawns RedYelloBox at the treasure's position and rotation on every hit; the
            // treasure itself is not destroyed here, only its TreasureHealth is lowered.
            Instantiate(GameManager._gameManager.RedYelloBox, incoming.transform.position, incoming.transform.rotation);
            // Each treasure hit decrements the obstacle counter, which matches the TreasureHealth
            // that SpawnLevel adds to it for the last tower.
            GameManager._gameManager.CurrentObstaclestoDestroy--;
            GameManager._gameManager.CurrentTotalDestroy--;
            Debug.Log("aaaaBulletScriptcollOnTriggerEnter9999");
            incoming.GetComponent<Treasure>().TreasureHealth--;
            Destroy(this.gameObject);
        }
    }

    void  OnCollisionEnter(Collision incoming)
    {
        Debug.Log("aaaaBulletScriptcollOnCollisionEnter000");

        if (isSuperBullet)
        {
            //碰到停车坐标的物体，碰撞类型为2
            if (incoming.collider.name.Contains("Stop"))
            {
                // The value 2 here and 1 in OnTriggerEnter match the ordinals of STOP and Obstacle
                // in GameManager.SuperCollision.
                GameManager.SuperCollisionType = 2;
                Debug.Log("aaaaBulletScriptcollOnCollisionEnter11111");
                // StopDestroy goes on the Stop collider's parent, not on the collider itself.
                GameObject go = incoming.collider.transform.parent.gameObject;
                Debug.Log("aaaaBulletScriptcollOnCollisionEnter22222");
                go.transform.gameObject.AddComponent<StopDestroy>();
                Debug.Log("aaaaBulletScriptcollOnCollisionEnter333");

                Destroy(this.gameObject);
            }
        }
        else
        {
            //检测碰撞物体名称，如果碰到停车坐标，进入
            if (incoming.collider.name.Contains("Stop"))
            {
                Debug.Log("aaaaBulletScriptcollOnCollisionEnter444");
                // A normal bullet reaching Stop ends play: the started and mouse-down flags are
                // cleared and the shotLong sound stops.
                GameManager._gameManager.GameStarted = false;
                GameManager.isMouseDown = false;
                if (SoundManager._soundManager)
                {
                    SoundManager._soundManager.stop("shotLong");
                }
                Debug.Log("aaaaBulletScriptcollOnCollisionEnter555");
                // isEnterStop lets only the first Stop hit open the fail flow; it stays true until
                // closeStopEnter clears it, and because it is static it also survives scene loads.
                if (!GameManager.isEnterStop)
                {
                    GameManager.isEnterStop = true;
                    // When rebirth is allowed, the ad manager is queried for the named placement
                    // instead of showing the fail UI; otherwise FailUI_FallBall opens.
                    if (GameManager.CanRebirth)
                    {
                        ADManager.Instance.IsAdReady("level_fail_mfzs");

                        Debug.Log("aaaaBulletScriptcollOnCollisionEnter6666");
                    }
                    else
                    {
                        FailUI_FallBall._Instance.show();
                        Debug.Log("aaaaBulletScriptcollOnCollisionEnter7777");
                    }
                }

                // This sits outside the isEnterStop guard, so the fail sound plays on every Stop
                // hit.
                if (SoundManager._soundManager)
                {
                    SoundManager._soundManager.play("Fail");
                }
                Debug.Log("aaaaBulletScriptcollOnCollisionEnter8888");
            }
        }
    }

    /// <summary>
    /// Clears the guard so that the next Stop hit opens the fail flow again.
    /// </summary>
    void closeStopEnter()
    {
        GameManager.isEnterStop = false;
    }
}
