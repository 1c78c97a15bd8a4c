/*
 * Animates an obstacle once per call, based on the name of the plane object this sits on: Plane15,
 * Plane16 or Plane17. For that plane, the first three children of its "Cube6" child each run a
 * fixed six-step DOTween sequence. Plane15 bobs them vertically between local Y 0 and 3, and
 * Plane16 and Plane17 swing them sideways between local X -3 and 3. In every case child 2 moves in
 * opposite phase to children 0 and 1, so the gap between them opens and closes. Any other object
 * name does nothing.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Game.RunBall.Scripts.UI;
using FairyGUI;

namespace Game.RunBall.Scripts
{
    public class CubeMove : MonoBehaviour
    {
        /// <summary>
        /// Builds one sequence per child, with six steps of one second each, so the motion lasts
        /// six seconds and then stops. No sequence loops, none is kept, and each starts on
        /// DOTween's default autoplay. Each step starts from where the previous one ended, so the
        /// first step starts from the child's current position. Cube6 must exist and have at least
        /// three children, or Find returns null or GetChild throws.
        /// </summary>
        public void initMove()
        {
            // Names are compared exactly, so an instantiated copy whose name ends in "(Clone)"
            // matches no branch.
            if (gameObject.name == "Plane15")
            {
                // Indices 0 to 2 are fixed, so any child after the third is never moved.
                for (int i = 0; i < 3; i++)
                {
                    // Child 2 goes up first and finishes at Y 0. Children 0 and 1 go down first
                    // and finish at Y 3, so the two groups always sit at opposite heights.
                    if (i == 2)
                    {
                        Sequence sequence = DOTween.Sequence();
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(0.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(0.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(0.0f, 1.0f));
                    }
                    else
                    {
                        Sequence sequence = DOTween.Sequence();
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(0.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(0.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(0.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveY(3.0f, 1.0f));
                    }
                }
            }
            else if (gameObject.name == "Plane16")
            {
                for (int i = 0; i < 3; i++)
                {
                    if (i == 2)
                    {
                        // Child 2 starts toward X 3 and ends at -3, the reverse of children 0 and
                        // 1, which end at 3.
                        Sequence sequence = DOTween.Sequence();
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                    }
                    else
                    {
                        Sequence sequence = DOTween.Sequence();
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                    }
                }
            }
            else if (gameObject.name == "Plane17")
            {
                for (int i = 0; i < 3; i++)
                {
                    if (i == 2)
                    {
                        // This mirrors Plane16: child 2 starts toward X -3 and ends at 3, while
                        // children 0 and 1 start toward 3 and end at -3.
                        Sequence sequence = DOTween.Sequence();
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                    }
                    else
                    {
                        Sequence sequence = DOTween.Sequence();
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(3.0f, 1.0f));
                        sequence.Append(gameObject.transform.Find("Cube6").GetChild(i).transform.DOLocalMoveX(-3.0f, 1.0f));
                    }
                }
            }
        }
    }
}
