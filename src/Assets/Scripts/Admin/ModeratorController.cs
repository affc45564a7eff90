/*
 * Passes session settings through to the wired database accessor for upload.
 */
using UnityEngine;

public class ModeratorController : MonoBehaviour
{
    public DatabaseAccessor database;

    public void UploadQuestionSet(SessionSettings settings)
    {
        database.UploadQuestionSet(settings);
    }
}
