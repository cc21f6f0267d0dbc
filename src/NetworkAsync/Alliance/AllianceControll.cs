/*
 * Shows or hides the alliance panel and sets its label from Alliance.AllianceName on every call,
 * opening or closing. The last instance to wake is kept in the static instance.
 */
using TMPro;
using UnityEngine;

namespace NetworkAsync.Alliance
{
    public class AllianceControll : MonoBehaviour
    {
        public static AllianceControll instance;

        [SerializeField]
        private GameObject panelAlliance;
        [SerializeField]
        private TextMeshProUGUI nameAlliance;

        void Awake()
        {
            instance = this;
        }

        public void OpenAlliance(bool open)
        {
            nameAlliance.text = Alliance.AllianceName;
            panelAlliance.SetActive(open);
        }
    }
}
