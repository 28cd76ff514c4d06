/*
 * Contract with one check that takes a trial and an answer and returns a bool.
 */
using WELVAZA;

public interface ITrialInputForceCorrect
{
    public bool ForceCorrect(Trial trial, TrialAnswer answer);
}
