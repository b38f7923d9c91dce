/*
 * Tracks treasure pickups and pause state. Awake counts the pickup objects in the scene and starts
 * a real-time clock. PickupTreasure updates the found count and the elapsed-time labels. Pause,
 * play and game over switch Time.timeScale and raise UnityEvents.
 */
using Atomic.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Engine
{
    [DisallowMultipleComponent]
    public class GameManager : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI treasureCounter;
        [SerializeField] private TextMeshProUGUI statisticFound;
        [SerializeField] private TextMeshProUGUI statisticTotal;
        [SerializeField] private TextMeshProUGUI statisticTime;
        
        [SerializeField] private UnityEvent onGamePause;
        [SerializeField] private UnityEvent onGamePlay;
        [SerializeField] private UnityEvent onGameOver;
        
        private int _treasureCounter = 0;
        private int _treasureTotal = 0;
        private float _timeStart;

        private void Awake()
        {
            // FindObjectsByType skips inactive objects, so pickups that are disabled at load are
            // not counted in the total.
            var totalTreasures = FindObjectsByType<PassiveInteractPickupGround>(FindObjectsSortMode.None);
            _treasureTotal = totalTreasures.Length;
            statisticTotal.text = _treasureTotal.ToString();

            _timeStart = Time.realtimeSinceStartup;
        }

        public void PickupTreasure(AtomicObject ao)
        {
            _treasureCounter++;
            treasureCounter.text = _treasureCounter.ToString();
            statisticFound.text = _treasureCounter.ToString();
            
            // Real time ignores timeScale, so paused time is included; for example 125.7 seconds
            // gives 2 minutes and 5 seconds, shown as 02:05.
            var elapsed = Time.realtimeSinceStartup - _timeStart;
            int minutes = Mathf.FloorToInt(elapsed / 60f);
            int seconds = Mathf.FloorToInt(elapsed % 60f);
            statisticTime.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
        
        public void GamePauseToggle()
        {
            // Any scale below 1, not just 0, counts as paused, and toggling from it resumes at 1.
            if (Time.timeScale >= 1f)
            {
                Time.timeScale = 0;
                onGamePause?.Invoke();
            }
            else
            {
                Time.timeScale = 1f;
                onGamePlay?.Invoke();
            }
        }
        
        public void GameOver()
        {
            onGameOver?.Invoke();
            Time.timeScale = 0;
        }
    }
}
