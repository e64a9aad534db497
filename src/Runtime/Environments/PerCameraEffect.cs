/*
 * Gives each qualifying game camera its own copy of an effect prefab, created the first time that
 * camera begins rendering in play mode. Render-pipeline callbacks registered in Awake drive the
 * flow: the pre-render hook finds or creates the camera's instance and forwards the call, while
 * the post-render hook forwards only to an existing instance. The list of camera/instance pairs is
 * shared state, pruned of destroyed entries as lookups scan it. Enabling or disabling this
 * component toggles the instances already in the list.
 */
using Rock.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Animations;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class PerCameraEffect : MonoBehaviour
    {
        [SerializeField, Tooltip("Effect prefab")] private PerCameraEffectInstance m_prefab;
        [SerializeField, Tooltip("When checked, effect will be moved with camera")] private bool m_followCamera = true;
        [SerializeField, Tooltip("When checked, effect will rotate with camera")] private bool m_rotateWithCamera;

        [SerializeField,
         Tooltip("Only cameras in these layers will get it's instance of the effect")]
        private LayerMask m_cameraLayerMask = -1;

        [DisplayPlay(29)]
        protected IEnumerable<PerCameraEffectInstance> Instances => m_instances.Select(s => s.Instance);
        
        /// <summary>
        /// Pairs each camera with its instance; 8 is only the starting capacity.
        /// </summary>
        private List<(Camera Camera, PerCameraEffectInstance Instance)> m_instances = new List<(Camera, PerCameraEffectInstance)>(8); 

        private void Awake()
        {
            // Subscribing here rather than in OnEnable keeps callbacks arriving while the
            // component is disabled, so existing instances can still be driven.
            RenderPipelineManager.beginCameraRendering += OnCameraPreRender;
            RenderPipelineManager.endCameraRendering += OnCameraPostRender;
        }

        private void OnDestroy()
        {
            RenderPipelineManager.beginCameraRendering -= OnCameraPreRender;
            RenderPipelineManager.endCameraRendering -= OnCameraPostRender;
        }

        private void OnEnable()
        {
            SetEnabled(true);
        }

        private void OnDisable()
        {
            SetEnabled(false);
        }

        private void OnCameraPreRender(ScriptableRenderContext context, Camera camera)
        {
            // The null check catches callbacks that reach a component Unity has already destroyed;
            // after that, only game cameras in play mode whose layer is in the mask pass.
            if (this == null ||
                !Application.isPlaying ||
                camera.cameraType != CameraType.Game ||
                !m_cameraLayerMask.Contains(camera.gameObject.layer))
                return;
            
            // While disabled, no new instance is created, but a camera that already has one still
            // gets its pre-render call.
            if (isActiveAndEnabled)
                GetOrCreateInstance(camera).OnCameraPreRender(camera);
            else if (TryGetInstance(camera, out var instance))
                instance.OnCameraPreRender(camera);
        }

        private void OnCameraPostRender(ScriptableRenderContext context, Camera camera)
        {
            // No layer or play-mode filter is needed here, since only cameras accepted at
            // pre-render can have an instance.
            if (TryGetInstance(camera, out var instance))
                instance.OnCameraPostRender(camera);
        }

        private void SetEnabled(bool enabled)
        {
            foreach (var tuple in m_instances) 
                if (tuple.Instance != null)
                    tuple.Instance.enabled = enabled;
        }

        private PerCameraEffectInstance GetOrCreateInstance(Camera camera)
        {
            if (!TryGetInstance(camera, out var instance))
            {
                instance = Instantiate(m_prefab, transform);
                // These flags keep the spawned copies out of saved scenes and builds.
                instance.gameObject.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
            
                if (m_followCamera)
                {
                    var constraint = instance.gameObject.AddComponent<PositionConstraint>();
                    // Weight 1 makes the camera the constraint's full source, so with a zero
                    // offset the effect sits on the camera position.
                    constraint.AddSource(new ConstraintSource() {sourceTransform = camera.transform, weight = 1});
                    constraint.translationOffset = Vector3.zero;
                    constraint.translationAxis = Axis.X | Axis.Y | Axis.Z;
                    constraint.constraintActive = true;
                    constraint.locked = true;
                }

                if (m_rotateWithCamera)
                {
                    var constraint = instance.gameObject.AddComponent<RotationConstraint>();
                    constraint.AddSource(new ConstraintSource() {sourceTransform = camera.transform, weight = 1});
                    constraint.rotationOffset = Vector3.zero;
                    constraint.rotationAxis = Axis.X | Axis.Y | Axis.Z;
                    constraint.constraintActive = true;
                    constraint.locked = true;
                }
            
                // The pair is stored only after its constraints are set up.
                m_instances.Add((camera, instance));
            }

            return instance;
        }

        private bool TryGetInstance(Camera camera, out PerCameraEffectInstance instance)
        {
            for (int i = 0; i < m_instances.Count; i++)
            {
                var tuple = m_instances[i];
                // A camera that was destroyed while its instance lives: the instance object is
                // destroyed and the entry dropped. The decrement keeps the loop on the element
                // that shifted into this index, so removing index 2 of 4 rechecks index 2 next.
                if (tuple.Camera == null && tuple.Instance != null)
                {
                    Destroy(tuple.Instance.gameObject);
                    m_instances.RemoveAt(i);
                    i--;
                }
                else if (tuple.Instance == null)
                {
                    m_instances.RemoveAt(i);
                    i--;
                }
                else if (tuple.Camera == camera)
                {
                    instance = tuple.Instance;
                    return true;
                }
            }

            // Reached when no entry matches the camera, including an empty list.
            instance = null;
            return false;
        }
    }
}
