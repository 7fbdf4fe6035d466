using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One word the recognizer proposes for the drawing, with its score (higher is better).
/// </summary>
public class DrawingGuess
{
    public string name;
    public float score;
}

/// <summary>
/// Collects strokes from the pointer while enabled and hands them to the recognizer on request.
/// </summary>
public class DrawingArea : MonoBehaviour
{
    private readonly List<List<Vector2>> m_strokes = new List<List<Vector2>>();
    private List<Vector2> m_currentStroke;
    private bool m_enabled;

    /// <summary>
    /// Turning drawing off drops the stroke in progress without finishing it.
    /// </summary>
    public bool Enabled
    {
        get { return m_enabled; }
        set
        {
            m_enabled = value;
            if (!value) m_currentStroke = null;
        }
    }

    private void Update()
    {
        if (!m_enabled) return;

        Vector2 point = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        if (Input.GetMouseButtonDown(0))
        {
            m_currentStroke = new List<Vector2> { point };
            m_strokes.Add(m_currentStroke);
            GameEvents.SendStartedStroke();
        }
        else if (m_currentStroke != null && Input.GetMouseButton(0))
        {
            AddPoint(point);
        }

        // Checked separately, so a press and release in the same frame still ends the stroke.
        if (m_currentStroke != null && Input.GetMouseButtonUp(0))
        {
            AddPoint(point);
            m_currentStroke = null;
            GameEvents.SendFinishedStroke();
        }
    }

    private void AddPoint(Vector2 point)
    {
        Vector2 last = m_currentStroke[m_currentStroke.Count - 1];
        if (last.x != point.x || last.y != point.y) m_currentStroke.Add(point);
    }

    public void ClearDrawing()
    {
        m_strokes.Clear();
        m_currentStroke = null;
    }

    /// <summary>
    /// Sends the recognizer's guesses for the strokes so far, best first; nothing when there is no stroke.
    /// </summary>
    public void OnProcessDrawing()
    {
        if (m_strokes.Count == 0) return;

        List<List<Vector2>> strokes = new List<List<Vector2>>();
        foreach (List<Vector2> stroke in m_strokes) strokes.Add(new List<Vector2>(stroke));

        // The recognizer ranks its words best first; the order is kept.
        List<DrawingGuess> guesses = new List<DrawingGuess>();
        foreach (KeyValuePair<string, float> result in DoodleRecognizer.Recognize(strokes))
        {
            guesses.Add(new DrawingGuess { name = result.Key, score = result.Value });
        }
        GameEvents.SendDrawGuess(guesses);
    }
}
