using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Finds Graphics under the pointer, optionally blocked by 2D/3D colliders. Hits are appended
/// deepest first.
/// </summary>
[AddComponentMenu("Event/Optimizated Graphic Raycaster")]
[RequireComponent(typeof(Canvas))]
public class OptimizatedGraphicRaycaster : BaseRaycaster
{
    /// <summary>
    /// As a LayerMask, -1 sets every bit, so blockers on any layer count.
    /// </summary>
    protected const int kNoEventMaskSet = -1;

    /// <summary>
    /// Type of raycast check to perform.
    /// </summary>
    public enum BlockingObjects
    {
        None = 0,
        TwoD = 1,
        ThreeD = 2,
        All = 3,
    }

    [SerializeField] [FormerlySerializedAs("ignoreReversedGraphics")] private bool m_IgnoreReversedGraphics = true;

    [FormerlySerializedAs("blockingObjects")]
    [SerializeField] private BlockingObjects m_BlockingObjects = BlockingObjects.None;

    [SerializeField] protected LayerMask m_BlockingMask = kNoEventMaskSet;

    private Canvas m_Canvas;
    /// <summary>
    /// The Canvas lookup runs once, and its result is kept even when it is null.
    /// </summary>
    private bool canvasSet;

    [System.NonSerialized] private List<Graphic> m_RaycastResults = new List<Graphic>();

    protected OptimizatedGraphicRaycaster()
    {
    }

    public override int sortOrderPriority
    {
        get
        {
            // We need to return the sorting order here as distance will all be 0 for overlay.
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                return canvas.sortingOrder;

            return base.sortOrderPriority;
        }
    }

    public override int renderOrderPriority
    {
        get
        {
            // We need to return the sorting order here as distance will all be 0 for overlay.
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                return canvas.renderOrder;

            return base.renderOrderPriority;
        }
    }

    /// <summary>
    /// Should graphics facing away from the raycaster be considered?
    /// </summary>
    public bool ignoreReversedGraphics
    {
        get { return m_IgnoreReversedGraphics; }
        set { m_IgnoreReversedGraphics = value; }
    }

    /// <summary>
    /// Priority of objects which block graphic raycasts.
    /// </summary>
    public BlockingObjects blockingObjects
    {
        get { return m_BlockingObjects; }
        set { m_BlockingObjects = value; }
    }

    private Canvas canvas
    {
        get
        {
            if (canvasSet)
                return m_Canvas;

            m_Canvas = GetComponent<Canvas>();
            canvasSet = true;
            return m_Canvas;
        }
    }

    /// <summary>
    /// Perform a raycast using the information provided by the eventData and append the results in the resultAppendList.
    /// </summary>
    /// <param name="eventData">The current event data</param>
    /// <param name="resultAppendList">The list of hit objects to append to.</param>
    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        if (canvas == null)
            return;

        Vector2 pointerPosition;

        Camera eventCamera = this.eventCamera;
        // Without a camera, dividing by screen size gives viewport coordinates. Example: x 540 on
        // a 1080-wide screen gives 0.5.
        if (eventCamera == null)
            // Gameobject case. Object is supposed to be in absolute coord, so we use (0,0) as ref res.
            pointerPosition = new Vector2(eventData.position.x/Screen.width, eventData.position.y/Screen.height);
        // Substract position as canvas position isn't origin.
        else
            pointerPosition = eventCamera.ScreenToViewportPoint(eventData.position);

        // Is the event going to be within the camera ?
        if (pointerPosition.x < 0f || pointerPosition.x > 1f || pointerPosition.y < 0f || pointerPosition.y > 1f)
            return;

        // MaxValue means nothing blocks until a collider is hit.
        float hitDistance = float.MaxValue;

        // With no camera this stays a default Ray.
        Ray ray = new Ray();

        if (eventCamera != null)
            ray = eventCamera.ScreenPointToRay(eventData.position);

        // Overlay canvases draw over the scene, so colliders never block them.
        if (canvas.renderMode != RenderMode.ScreenSpaceOverlay && blockingObjects != BlockingObjects.None)
        {
            // With no camera, blockers are searched 100 units out. Otherwise the search spans the
            // camera's near-to-far depth.
            float distanceToClipPlane = 100.0f;

            if (eventCamera != null)
                distanceToClipPlane = eventCamera.farClipPlane - eventCamera.nearClipPlane;

            if (blockingObjects == BlockingObjects.ThreeD || blockingObjects == BlockingObjects.All)
            {
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, distanceToClipPlane, m_BlockingMask))
                {
                    hitDistance = hit.distance;
                }
            }

            if (blockingObjects == BlockingObjects.TwoD || blockingObjects == BlockingObjects.All)
            {
                // This runs after the 3D check. With All, any 2D hit replaces the 3D distance
                // instead of keeping the nearer one.
                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, distanceToClipPlane, m_BlockingMask);

                if (hit.collider != null)
                {
                    // fraction is the hit's share of the cast length. Example: 0.25 over 100 units
                    // gives 25.
                    hitDistance = hit.fraction*distanceToClipPlane;
                }
            }
        }

        // The list is reused on every call to avoid allocating per event.
        m_RaycastResults.Clear();
        Raycast(canvas, eventCamera, eventData.position, m_RaycastResults);

        for (var index = 0; index < m_RaycastResults.Count; index++)
        {
            var go = m_RaycastResults[index].gameObject;
            bool appendGraphic = true;

            if (ignoreReversedGraphics)
            {
                if (eventCamera == null)
                {
                    // If we dont have a camera we know that we should always be facing forward
                    var dir = go.transform.rotation*Vector3.forward;
                    // Example: a graphic turned 180° about Y gives a dot of -1 and is skipped. A
                    // graphic edge-on at 90° gives 0 and is skipped too.
                    appendGraphic = Vector3.Dot(Vector3.forward, dir) > 0;
                }
                else
                {
                    // If we have a camera compare the direction against the cameras forward.
                    var cameraFoward = eventCamera.transform.rotation*Vector3.forward;
                    var dir = go.transform.rotation*Vector3.forward;
                    appendGraphic = Vector3.Dot(cameraFoward, dir) > 0;
                }
            }

            if (appendGraphic)
            {
                float distance;

                // Overlay hits all get distance 0, which is why the priority getters return the
                // canvas orders.
                if (eventCamera == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    distance = 0;
                }
                else
                {
                    Transform trans = go.transform;
                    Vector3 transForward = trans.forward;
                    // http://geomalgorithms.com/a06-_intersect-2.html
                    distance = (Vector3.Dot(transForward, trans.position - ray.origin)/
                                Vector3.Dot(transForward, ray.direction));

                    // Check to see if the go is behind the camera.
                    if (distance < 0)
                        continue;
                }

                // Graphics at or beyond the nearest blocker are dropped.
                if (distance >= hitDistance)
                    continue;

                // index is the position in the shared list, which other raycasters may already
                // have filled.
                var castResult = new RaycastResult
                {
                    gameObject = go,
                    module = this,
                    distance = distance,
                    screenPosition = eventData.position,
                    index = resultAppendList.Count,
                    depth = m_RaycastResults[index].depth,
                    sortingLayer = canvas.sortingLayerID,
                    sortingOrder = canvas.sortingOrder
                };
                resultAppendList.Add(castResult);
            }
        }
    }

    /// <summary>
    /// Overlay, or Screen Space Camera with no camera assigned, has no event camera. Any other
    /// render mode without one falls back to Camera.main.
    /// </summary>
    public override Camera eventCamera
    {
        get
        {
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay ||
                (canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera == null))
                return null;

            return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
        }
    }

    /// <summary>
    /// Scratch list shared by all instances, and emptied at the end of every Raycast call.
    /// </summary>
    [System.NonSerialized] static readonly List<Graphic> s_SortedGraphics = new List<Graphic>();

    private static void Raycast(Canvas canvas, Camera eventCamera, Vector2 pointerPosition, List<Graphic> results)
    {
        // Necessary for the event system
        var foundGraphics = GraphicRegistry.GetGraphicsForCanvas(canvas);
        for (int i = 0, count = foundGraphics.Count; i < count; ++i)
        {
            // The cheap checks and the rect test run before graphic.Raycast.
            Graphic graphic = foundGraphics[i];

            // -1 means it hasn't been processed by the canvas, which means it isn't actually drawn
            if (!graphic.isActiveAndEnabled || !graphic.raycastTarget || graphic.depth == -1 || !RectTransformUtility.RectangleContainsScreenPoint(
                graphic.rectTransform, pointerPosition, eventCamera))
                continue;

            if (graphic.Raycast(pointerPosition, eventCamera))
            {
                s_SortedGraphics.Add(graphic);
            }
        }

        // Sorted by descending depth, so the graphic drawn last, on top, comes first.
        s_SortedGraphics.Sort((g1, g2) => g2.depth.CompareTo(g1.depth));
        for (int i = 0; i < s_SortedGraphics.Count; ++i)
            results.Add(s_SortedGraphics[i]);

        s_SortedGraphics.Clear();
    }
}
