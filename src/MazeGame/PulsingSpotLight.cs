/*
 * Makes a spot light's Volume swing between 2 and 40, moving 0.1 per Update call, so the pulse
 * speed depends on how often Update runs.
 */
using SynapseGaming.LightingSystem.Lights;
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;

namespace MazeGame
{
    public class PulsingSpotLight
    {
        SpotLight m_SpotLight;
        float m_PulseAmount;
        bool m_PulseGrowing;
        float m_MaximumPulse;
        float m_MinimumPulse;

        public PulsingSpotLight(BaseLight spotLight)
        {
            // The light passed in must be a SpotLight; otherwise the field is null and Update
            // fails.
            m_SpotLight = spotLight as SpotLight;
            m_PulseGrowing = false;
            m_PulseAmount = 0.1f;

            m_MinimumPulse = 2;
            m_MaximumPulse = 40f;
        }

        public void Update()
        {
            if (m_PulseGrowing)
            {
                m_SpotLight.Volume += m_PulseAmount;
                // The direction flips only after passing a limit, so Volume can overshoot by one
                // step, reaching about 40.1 or 1.9.
                if (m_SpotLight.Volume > m_MaximumPulse)
                {
                    m_PulseGrowing = false;
                }
            }
            else
            {
                m_SpotLight.Volume -= m_PulseAmount;
                if (m_SpotLight.Volume < m_MinimumPulse)
                {
                    m_PulseGrowing = true;
                }
            }
        }
    }
}
