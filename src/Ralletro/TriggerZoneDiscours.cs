/*
 * A speech zone that shows a text split at periods, one sentence at a time, while the player
 * stands inside its trigger. Entering resumes at the current sentence, and staying advances once
 * that sentence's reading time runs out. Leaving hides the panel and stops the talking animation
 * without resetting the index. After the last sentence the index wraps to 0 and the speech is
 * marked finished, and the first advance also ends the immersive event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ralletro
{
    public class TriggerZoneDiscours : ImmersiveEvent
    {
        [SerializeField] private Animator _animator;
        /// <summary>
        /// Must be above 0 for the reading time to be finite and sentences to advance.
        /// </summary>
        [SerializeField] private int _wordPerMinute = 200;

        [SerializeField, TextArea]
        private string _speetch;

        [SerializeField] private GameObject _textPanel;
        [SerializeField] private Text _textDisplay;

        private string[] _splitSpeetch;
        private int _currentSpeetchIndex;
        private float _speetchTimer;

        /// <summary>
        /// True after the last sentence; the next entry clears it and restarts from sentence 0.
        /// </summary>
        private bool _speetchFinished;


        private void Awake()
        {
            // Empty pieces are dropped: "A. B." gives ["A", " B"], with no "." sentence at the end.
            _splitSpeetch = _speetch.Split('.', StringSplitOptions.RemoveEmptyEntries);
            _textDisplay.text = "";
            _textPanel.SetActive(false);
        }

        protected override void OnTriggerEnter(Collider other)
        {
            // The base call starts the event only once it has been unlocked.
            base.OnTriggerEnter(other);
            print(other.gameObject.name);
            if (other.CompareTag("Player"))
            {
                ResumeSentence();
            }
        }

        private void OnTriggerStay(Collider other)
        {
            if (other.CompareTag("Player") && !_speetchFinished && Time.time > _speetchTimer)
            {
                NextSentence();
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                StopSpeech();
            }
        }

        private void ResumeSentence()
        {
            // Adds back the period removed by Split, so a text with no periods shows as one
            // sentence ending in a period.
            string speechSentence = _splitSpeetch[_currentSpeetchIndex] + ".";
            _textDisplay.text = speechSentence;
            _textPanel.SetActive(true);
            _speetchTimer = Time.time + TimeToReadSentence(speechSentence);
            _speetchFinished = false;
            _animator.SetBool("Talking", true);
        }

        private void StopSpeech()
        {
            _animator.SetBool("Talking", false);
            _textPanel.SetActive(false);
        }

        private void NextSentence()
        {
            // A wrap to 0 marks the end: with 3 sentences, the index goes 1, 2 and then 0.
            _currentSpeetchIndex = (_currentSpeetchIndex + 1) % _splitSpeetch.Length;

            if (_currentSpeetchIndex == 0)
            {
                _speetchFinished = true;
                StopSpeech();
            }
            else
            {
                string speechSentence = _splitSpeetch[_currentSpeetchIndex] + ".";
                _textDisplay.text = speechSentence;
                _speetchTimer = Time.time + TimeToReadSentence(speechSentence);
            }

            // Runs on the first advance, once the first sentence's time has passed, and EventEnded
            // stops any repeat.
            if(!EventEnded)
                EndEvent();
        }

        private float TimeToReadSentence(string sentence)
        {
            // Seconds = words / (wpm / 60). For example, 10 words at 200 wpm gives 10 / 3.33 = 3
            // s. Only words count, not the empty entry before a leading space.
            return sentence.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length / (_wordPerMinute / 60f);
        }
    }
}
