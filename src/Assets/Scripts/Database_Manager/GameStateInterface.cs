/*
 * Keeps the current question queue and takes the queue's session settings in place of the default
 * empty set.
 */
using Mirror;

public class GameStateInterface : NetworkBehaviour
{
    public SessionSettings sessionSettings = new SessionSettings();
    public PageQueue questionQueue;

    public void SetQuestionQueue(PageQueue queue)
    {
        questionQueue = queue;
        sessionSettings = queue.sessionSettings;
    }
}
