/*
 * Only stores notification message strings set in the Inspector; it has no behaviour of its own.
 */
using UnityEngine;

public class XLocalNotification : MonoBehaviour
{
		public string[] m_notifMessage;
}
