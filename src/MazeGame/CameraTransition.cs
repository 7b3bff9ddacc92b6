using Microsoft.Xna.Framework;

namespace MazeGame
{
    class CameraTransition
    {
        int m_TransitionTime;
        Vector3 m_CameraStartPosition;
        Vector3 m_CameraEndPosition;
        Vector3 m_CameraCurrentPosition;
        Vector3 m_DistanceToDestination;
        Vector3 m_MovementAmount;

        public bool IsActive { get; private set; }

        /// <summary>
        /// TransitionTime is a number of UpdatePosition calls; with zero the camera stays at the
        /// start.
        /// </summary>
        public CameraTransition(int TransitionTime, Vector3 CameraStartPosition, Vector3 CameraEndPosition)
        {
            m_TransitionTime = TransitionTime;
            m_CameraStartPosition = CameraStartPosition;
            m_CameraEndPosition = CameraEndPosition;
            m_CameraCurrentPosition = CameraStartPosition;
            // Measured start minus end, so each step subtracts the movement amount to head toward
            // the end position.
            m_DistanceToDestination = m_CameraStartPosition - m_CameraEndPosition;
            m_MovementAmount = new Vector3(m_DistanceToDestination.X / TransitionTime, m_DistanceToDestination.Y / TransitionTime, m_DistanceToDestination.Z / TransitionTime);
            IsActive = true;
        }

        public Vector3 UpdatePosition()
        {
            // Moves once per remaining step of the transition time, whichever way the end lies.
            if (m_TransitionTime > 0)
            {
                m_CameraCurrentPosition -= m_MovementAmount;
                m_DistanceToDestination -= m_MovementAmount;
                m_TransitionTime--;
            }
            else
            {
                IsActive = false;
            }
            return m_CameraCurrentPosition;
        }
    }
}
