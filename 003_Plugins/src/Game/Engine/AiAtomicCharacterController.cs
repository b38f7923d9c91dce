using AIModule;
using Plugins.PhysicEngine;
using UnityEngine;
using UnityEngine.Assertions;

namespace Game.Engine
{
    public class AiAtomicCharacterController : MonoBehaviour
    {
        [SerializeField]
        private AtomicCharacter atomicCharacter;
        
        [SerializeField]
        private AIBehaviour aiBehaviour;    
        
        [SerializeField]
        private Blackboard blackboard;

        private void Awake()
        {
#if ASSERTIONS_ENABLE
            Assert.IsNotNull(atomicCharacter);
            
            Assert.IsNotNull(aiBehaviour);
            
            Assert.IsNotNull(blackboard);
#endif

            blackboard.SetObject(13, atomicCharacter);
        }

        private void OnEnable()
        {
            aiBehaviour.OnStart();
        }
        
        private void OnDisable()
        {
            aiBehaviour.OnStop();
        }

        private void Update()
        {
            var deltaTime = Time.deltaTime;

            aiBehaviour.OnUpdate(deltaTime);
        }

        private void OnDrawGizmos()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            
            aiBehaviour.OnGizmos();
        }
    }
}
