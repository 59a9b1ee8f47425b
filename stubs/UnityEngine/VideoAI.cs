// Stand-in for UnityEngine.Video.VideoPlayer (holds its URL) and UnityEngine.AI.NavMeshAgent (walks straight to its destination).
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url { get; set; } = "";
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        private Vector3 _destination;
        private bool _hasPath;

        public bool pathPending => false;
        public float remainingDistance => _hasPath ? Vector3.Distance(transform.position, _destination) : 0;

        public Vector3 desiredVelocity =>
            _hasPath && remainingDistance > 0 ? (_destination - transform.position).normalized * speed : Vector3.zero;

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            return true;
        }

        /// <summary>Walks straight toward the destination at its speed, after the scripts' Update.</summary>
        private void LateUpdate()
        {
            if (!_hasPath)
                return;
            float step = speed * Time.deltaTime;
            transform.position = remainingDistance <= step ? _destination : transform.position + desiredVelocity * Time.deltaTime;
        }
    }
}
