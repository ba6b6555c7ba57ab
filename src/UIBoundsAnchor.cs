using UnityEngine;

/// <summary>
    /// Anchors an object to bounds of an object, useful for UI elements, auto-destroys on Awake().
    /// </summary>
    [ExecuteInEditMode]
    public class UIBoundsAnchor : MonoBehaviour
    {
        public AnchorAxis anchorAxis;
        public float percentage;
        public Renderer anchorRenderer;

        #region MonoBehaviour

        /// <summary>
        /// Acts only in play mode, once, then removes itself; anchorRenderer must be set.
        /// </summary>
        void Awake()
        {
            if (Application.isPlaying)
            {
                Anchor();
                Destroy(this);
            }
        }

        #endregion

        #region Non-Public

        /// <summary>
        /// Sets the position of the object to indicated point with the specified offset
        /// </summary>
        protected void Anchor()
        {
            // percentage runs 0 to 100 across the renderer's world-space bounds: 0 is the left
            // edge, 50 the centre, 100 the right; Mathf.Lerp clamps values beyond.
            float p = percentage * 0.01f;
            Vector3 position = Vector3.zero;
            Bounds bounds = anchorRenderer.bounds;

            // Need to restrain position along the min and max 
            if (anchorAxis == AnchorAxis.X)
            {
                float posX = Mathf.Lerp(bounds.min.x, bounds.max.x, p);
                position = new Vector3(posX,
                                       transform.position.y,
                                       transform.position.z);
            }

            if (transform.position != position)
            {
                transform.position = position;
            }
        }

        #endregion
    }
