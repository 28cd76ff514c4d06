/*
 * Holds one serializable UnityEvent field per payload signature and lets callers reach any of them
 * by a string key equal to the field's name. GetEvent hands back the field itself. RaiseEvent
 * casts up to four object arguments to that event's parameter types and invokes it.
 * ResetUnusedEvents nulls every field but one. The three methods share the same 41 names, so
 * adding, renaming or removing an event means changing the field and its case in all three
 * together.
 */
using System;
using UnityEngine.Events;
using WELVAZA;

[Serializable]
public class GeneratedGameEventTypes
{
    /// <summary>
    /// Field names are the parameter types in order plus the suffix Event, such as
    /// StringStringIntEvent for (string, string, int). The string keys in the methods below are
    /// these exact field names.
    /// </summary>
    public UnityEvent<AdaptationNode> AdaptationNodeEvent;
    /// <summary>
    /// Event carries no payload and is the only field invoked with no arguments.
    /// </summary>
    public UnityEvent Event;
    public UnityEvent<AdaptationNodeStateList, AdaptationNodeStateDictionary> AdaptationNodeStateListAdaptationNodeStateDictionaryEvent;
    public UnityEvent<string> StringEvent;
    public UnityEvent<int> IntEvent;
    public UnityEvent<BattleCharacter, BattleAbility> BattleCharacterBattleAbilityEvent;
    public UnityEvent<float> FloatEvent;
    public UnityEvent<string, string, int> StringStringIntEvent;
    public UnityEvent<CharacterDialogue, string> CharacterDialogueStringEvent;
    public UnityEvent<Character> CharacterEvent;
    public UnityEvent<CharacterDialogue> CharacterDialogueEvent;
    /// <summary>
    /// This key does not spell out its parameter type in full. The key is the field name
    /// DialogueWorldTaskSequenceRewardEvent, not a name built from
    /// DialogueWorldTaskSequenceUnitReward.
    /// </summary>
    public UnityEvent<DialogueWorldTaskSequenceUnitReward> DialogueWorldTaskSequenceRewardEvent;
    /// <summary>
    /// GameObject is written with its namespace because only UnityEngine.Events is imported, not
    /// UnityEngine itself.
    /// </summary>
    public UnityEvent<UnityEngine.GameObject, UnityEngine.GameObject> GameObjectGameObjectEvent;
    public UnityEvent<Task> TaskEvent;
    public UnityEvent<DialogueWorldTaskSequence> DialogueWorldTaskSequenceEvent;
    public UnityEvent<DialogueWorldTaskSequence, bool> DialogueWorldTaskSequenceBoolEvent;
    public UnityEvent<string, string> StringStringEvent;
    public UnityEvent<NumberLineSettings> NumberLineSettingsEvent;
    public UnityEvent<NumberLineSettings, float> NumberLineSettingsFloatEvent;
    public UnityEvent<PhoneApp> PhoneAppEvent;
    public UnityEvent<PhoneApp, PhoneAppPage> PhoneAppPhoneAppPageEvent;
    public UnityEvent<PhoneScale> PhoneScaleEvent;
    public UnityEvent<UnityEngine.GameObject> GameObjectEvent;
    public UnityEvent<bool> BoolEvent;
    public UnityEvent<ResourceItemValue, ResourceItem> ResourceItemValueResourceItemEvent;
    public UnityEvent<PermanentCollectableItemValue> PermanentCollectableItemValueEvent;
    public UnityEvent<ResourceItemValue> ResourceItemValueEvent;
    public UnityEvent<WorldResourceNode> WorldResourceNodeEvent;
    public UnityEvent<PlaceableItemValue> PlaceableItemValueEvent;
    public UnityEvent<WorldDropItemValue> WorldDropItemValueEvent;
    public UnityEvent<Quest> QuestEvent;
    public UnityEvent<Trial> TrialEvent;
    public UnityEvent<Trial, TrialItem> TrialTrialItemEvent;
    public UnityEvent<Trial, int> TrialIntEvent;
    public UnityEvent<Trial, TrialAnswer> TrialTrialAnswerEvent;
    public UnityEvent<Trial, TrialAnswer, bool> TrialTrialAnswerBoolEvent;
    public UnityEvent<Trial, TrialPerformance> TrialTrialPerformanceEvent;
    public UnityEvent<TrialPerformance> TrialPerformanceEvent;
    public UnityEvent<string, bool> StringBoolEvent;
    public UnityEvent<WorldTaskPerformance> WorldTaskPerformanceEvent;
    public UnityEvent<int, int> IntIntEvent;

    /// <summary>
    /// Returns the named field as a plain object, so the caller must cast it back to the matching
    /// UnityEvent type, for example (UnityEvent&lt;Trial, int&gt;) GetEvent("TrialIntEvent").
    /// Matching is exact and case-sensitive, so a misspelled or differently cased name falls to
    /// default and gives null. A known name can also give null once ResetUnusedEvents has cleared
    /// that field.
    /// </summary>
    public object GetEvent(string eventName)
    {
        switch (eventName)
        {
            case "AdaptationNodeEvent":
                return AdaptationNodeEvent;
            case "Event":
                return Event;
            case "AdaptationNodeStateListAdaptationNodeStateDictionaryEvent":
                return AdaptationNodeStateListAdaptationNodeStateDictionaryEvent;
            case "StringEvent":
                return StringEvent;
            case "IntEvent":
                return IntEvent;
            case "BattleCharacterBattleAbilityEvent":
                return BattleCharacterBattleAbilityEvent;
            case "FloatEvent":
                return FloatEvent;
            case "StringStringIntEvent":
                return StringStringIntEvent;
            case "CharacterDialogueStringEvent":
                return CharacterDialogueStringEvent;
            case "CharacterEvent":
                return CharacterEvent;
            case "CharacterDialogueEvent":
                return CharacterDialogueEvent;
            case "DialogueWorldTaskSequenceRewardEvent":
                return DialogueWorldTaskSequenceRewardEvent;
            case "GameObjectGameObjectEvent":
                return GameObjectGameObjectEvent;
            case "TaskEvent":
                return TaskEvent;
            case "DialogueWorldTaskSequenceEvent":
                return DialogueWorldTaskSequenceEvent;
            case "DialogueWorldTaskSequenceBoolEvent":
                return DialogueWorldTaskSequenceBoolEvent;
            case "StringStringEvent":
                return StringStringEvent;
            case "NumberLineSettingsEvent":
                return NumberLineSettingsEvent;
            case "NumberLineSettingsFloatEvent":
                return NumberLineSettingsFloatEvent;
            case "PhoneAppEvent":
                return PhoneAppEvent;
            case "PhoneAppPhoneAppPageEvent":
                return PhoneAppPhoneAppPageEvent;
            case "PhoneScaleEvent":
                return PhoneScaleEvent;
            case "GameObjectEvent":
                return GameObjectEvent;
            case "BoolEvent":
                return BoolEvent;
            case "ResourceItemValueResourceItemEvent":
                return ResourceItemValueResourceItemEvent;
            case "PermanentCollectableItemValueEvent":
                return PermanentCollectableItemValueEvent;
            case "ResourceItemValueEvent":
                return ResourceItemValueEvent;
            case "WorldResourceNodeEvent":
                return WorldResourceNodeEvent;
            case "PlaceableItemValueEvent":
                return PlaceableItemValueEvent;
            case "WorldDropItemValueEvent":
                return WorldDropItemValueEvent;
            case "QuestEvent":
                return QuestEvent;
            case "TrialEvent":
                return TrialEvent;
            case "TrialTrialItemEvent":
                return TrialTrialItemEvent;
            case "TrialIntEvent":
                return TrialIntEvent;
            case "TrialTrialAnswerEvent":
                return TrialTrialAnswerEvent;
            case "TrialTrialAnswerBoolEvent":
                return TrialTrialAnswerBoolEvent;
            case "TrialTrialPerformanceEvent":
                return TrialTrialPerformanceEvent;
            case "TrialPerformanceEvent":
                return TrialPerformanceEvent;
            case "StringBoolEvent":
                return StringBoolEvent;
            case "WorldTaskPerformanceEvent":
                return WorldTaskPerformanceEvent;
            case "IntIntEvent":
                return IntIntEvent;
            // Null here means no field has this name. Callers cannot tell it apart from a known
            // field that has been set to null.
            default:
                return null;
        }
    }

    /// <summary>
    /// Looks up the event by the same names as GetEvent and invokes it with the parameters cast to
    /// its declared types, filled left to right. A one-argument event reads only parameter1, a
    /// two-argument event reads parameter1 and parameter2, and so on. An unknown name matches no
    /// case and returns without raising anything or throwing. A known name whose field is null, for
    /// example after ResetUnusedEvents kept another event, throws NullReferenceException at Invoke.
    /// </summary>
    public void RaiseEvent(string eventName, object parameter1, object parameter2, object parameter3, object parameter4)
    {
        switch (eventName)
        {
            case "AdaptationNodeEvent":
                // A reference-type cast like this one lets null through, so listeners can receive
                // null. An object of the wrong type throws InvalidCastException before any
                // listener runs.
                AdaptationNodeEvent.Invoke((AdaptationNode) parameter1);
                break;
            case "Event":
                // Event takes no arguments, so none of the parameters are read for it.
                Event.Invoke();
                break;
            case "AdaptationNodeStateListAdaptationNodeStateDictionaryEvent":
                AdaptationNodeStateListAdaptationNodeStateDictionaryEvent.Invoke(
                    (AdaptationNodeStateList) parameter1, (AdaptationNodeStateDictionary) parameter2);
                break;
            case "StringEvent":
                StringEvent.Invoke((string) parameter1);
                break;
            case "IntEvent":
                // Casting object to int unboxes, which needs exactly a boxed int. Passing 5 works,
                // while a boxed long 5L or a null throws before any listener runs.
                IntEvent.Invoke((int) parameter1);
                break;
            case "BattleCharacterBattleAbilityEvent":
                BattleCharacterBattleAbilityEvent.Invoke((BattleCharacter) parameter1, (BattleAbility) parameter2);
                break;
            case "FloatEvent":
                // The same unboxing rule holds for float: 1.5f is accepted, but a literal 1.5 is
                // boxed as double and throws InvalidCastException.
                FloatEvent.Invoke((float) parameter1);
                break;
            case "StringStringIntEvent":
                // Worked case: RaiseEvent("StringStringIntEvent", "a", "b", 3, null) invokes
                // listeners with ("a", "b", 3). The strings may be null, but the third argument
                // must be a boxed int.
                StringStringIntEvent.Invoke((string) parameter1, (string) parameter2, (int) parameter3);
                break;
            case "CharacterDialogueStringEvent":
                CharacterDialogueStringEvent.Invoke(
                    (CharacterDialogue) parameter1, (string) parameter2);
                break;
            case "CharacterEvent":
                CharacterEvent.Invoke((Character) parameter1);
                break;
            case "CharacterDialogueEvent":
                CharacterDialogueEvent.Invoke((CharacterDialogue) parameter1);
                break;
            case "DialogueWorldTaskSequenceRewardEvent":
                DialogueWorldTaskSequenceRewardEvent.Invoke((DialogueWorldTaskSequenceUnitReward) parameter1);
                break;
            case "GameObjectGameObjectEvent":
                // Listeners receive the parameters in this order. Because both are GameObject,
                // swapping parameter1 and parameter2 at the call site swaps them for every
                // listener without any cast failing.
                GameObjectGameObjectEvent.Invoke((UnityEngine.GameObject) parameter1, (UnityEngine.GameObject) parameter2);
                break;
            case "TaskEvent":
                TaskEvent.Invoke((Task) parameter1);
                break;
            case "DialogueWorldTaskSequenceEvent":
                DialogueWorldTaskSequenceEvent.Invoke((DialogueWorldTaskSequence) parameter1);
                break;
            case "DialogueWorldTaskSequenceBoolEvent":
                // parameter2 must be a boxed bool. A null there throws, even though parameter1 may
                // be null.
                DialogueWorldTaskSequenceBoolEvent.Invoke((DialogueWorldTaskSequence) parameter1, (bool) parameter2);
                break;
            case "StringStringEvent":
                StringStringEvent.Invoke((string) parameter1, (string) parameter2);
                break;
            case "NumberLineSettingsEvent":
                NumberLineSettingsEvent.Invoke((NumberLineSettings) parameter1);
                break;
            case "NumberLineSettingsFloatEvent":
                NumberLineSettingsFloatEvent.Invoke((NumberLineSettings) parameter1, (float) parameter2);
                break;
            case "PhoneAppEvent":
                PhoneAppEvent.Invoke((PhoneApp) parameter1);
                break;
            case "PhoneAppPhoneAppPageEvent":
                PhoneAppPhoneAppPageEvent.Invoke((PhoneApp) parameter1, (PhoneAppPage) parameter2);
                break;
            case "PhoneScaleEvent":
                PhoneScaleEvent.Invoke((PhoneScale) parameter1);
                break;
            case "GameObjectEvent":
                GameObjectEvent.Invoke((UnityEngine.GameObject) parameter1);
                break;
            case "BoolEvent":
                BoolEvent.Invoke((bool) parameter1);
                break;
            case "ResourceItemValueResourceItemEvent":
                ResourceItemValueResourceItemEvent.Invoke(
                    (ResourceItemValue) parameter1, (ResourceItem) parameter2);
                break;
            case "PermanentCollectableItemValueEvent":
                PermanentCollectableItemValueEvent.Invoke((PermanentCollectableItemValue) parameter1);
                break;
            case "ResourceItemValueEvent":
                ResourceItemValueEvent.Invoke((ResourceItemValue) parameter1);
                break;
            case "WorldResourceNodeEvent":
                WorldResourceNodeEvent.Invoke((WorldResourceNode) parameter1);
                break;
            case "PlaceableItemValueEvent":
                PlaceableItemValueEvent.Invoke((PlaceableItemValue) parameter1);
                break;
            case "WorldDropItemValueEvent":
                WorldDropItemValueEvent.Invoke((WorldDropItemValue) parameter1);
                break;
            case "QuestEvent":
                QuestEvent.Invoke((Quest) parameter1);
                break;
            case "TrialEvent":
                TrialEvent.Invoke((Trial) parameter1);
                break;
            case "TrialTrialItemEvent":
                TrialTrialItemEvent.Invoke((Trial) parameter1, (TrialItem) parameter2);
                break;
            case "TrialIntEvent":
                // parameter2 is unboxed to int, so it follows the same exact-type rule as
                // IntEvent, while parameter1 may be null.
                TrialIntEvent.Invoke((Trial) parameter1, (int) parameter2);
                break;
            case "TrialTrialAnswerEvent":
                TrialTrialAnswerEvent.Invoke((Trial) parameter1, (TrialAnswer) parameter2);
                break;
            case "TrialTrialAnswerBoolEvent":
                TrialTrialAnswerBoolEvent.Invoke(
                    (Trial) parameter1, (TrialAnswer) parameter2, (bool) parameter3);
                break;
            case "TrialTrialPerformanceEvent":
                TrialTrialPerformanceEvent.Invoke((Trial) parameter1, (TrialPerformance) parameter2);
                break;
            case "TrialPerformanceEvent":
                TrialPerformanceEvent.Invoke((TrialPerformance) parameter1);
                break;
            case "StringBoolEvent":
                // The string may be null, but the bool must be a boxed bool.
                StringBoolEvent.Invoke((string) parameter1, (bool) parameter2);
                break;
            case "WorldTaskPerformanceEvent":
                WorldTaskPerformanceEvent.Invoke((WorldTaskPerformance) parameter1);
                break;
            case "IntIntEvent":
                // Both ints are unboxed, so a null or non-int value in either parameter throws
                // before invocation. The switch has no default, so names not listed above fall
                // through silently.
                IntIntEvent.Invoke((int) parameter1, (int) parameter2);
                break;
        }
    }

    /// <summary>
    /// Sets every event field to null except the one whose name equals eventToNotReset, using
    /// ordinal, case-sensitive string equality. For example, ResetUnusedEvents("QuestEvent") keeps
    /// QuestEvent and clears the other 40 fields. After that, GetEvent returns null for them and
    /// RaiseEvent on them throws. A null, misspelled or differently cased name matches nothing, so
    /// all 41 fields are cleared.
    /// </summary>
    public void ResetUnusedEvents(string eventToNotReset)
    {
            // Each line keeps its field only on an exact name match. The literal must equal the
            // field name, or that event is cleared even when it is the one asked to be kept.
            AdaptationNodeEvent = "AdaptationNodeEvent" == eventToNotReset ? AdaptationNodeEvent : null;
            Event = "Event" == eventToNotReset ? Event : null;
            AdaptationNodeStateListAdaptationNodeStateDictionaryEvent = "AdaptationNodeStateListAdaptationNodeStateDictionaryEvent" == eventToNotReset ? AdaptationNodeStateListAdaptationNodeStateDictionaryEvent : null;
            StringEvent = "StringEvent" == eventToNotReset ? StringEvent : null;
            IntEvent = "IntEvent" == eventToNotReset ? IntEvent : null;
            BattleCharacterBattleAbilityEvent = "BattleCharacterBattleAbilityEvent" == eventToNotReset ? BattleCharacterBattleAbilityEvent : null;
            FloatEvent = "FloatEvent" == eventToNotReset ? FloatEvent : null;
            StringStringIntEvent = "StringStringIntEvent" == eventToNotReset ? StringStringIntEvent : null;
            CharacterDialogueStringEvent = "CharacterDialogueStringEvent" == eventToNotReset ? CharacterDialogueStringEvent : null;
            CharacterEvent = "CharacterEvent" == eventToNotReset ? CharacterEvent : null;
            CharacterDialogueEvent = "CharacterDialogueEvent" == eventToNotReset ? CharacterDialogueEvent : null;
            DialogueWorldTaskSequenceRewardEvent = "DialogueWorldTaskSequenceRewardEvent" == eventToNotReset ? DialogueWorldTaskSequenceRewardEvent : null;
            GameObjectGameObjectEvent = "GameObjectGameObjectEvent" == eventToNotReset ? GameObjectGameObjectEvent : null;
            TaskEvent = "TaskEvent" == eventToNotReset ? TaskEvent : null;
            DialogueWorldTaskSequenceEvent = "DialogueWorldTaskSequenceEvent" == eventToNotReset ? DialogueWorldTaskSequenceEvent : null;
            DialogueWorldTaskSequenceBoolEvent = "DialogueWorldTaskSequenceBoolEvent" == eventToNotReset ? DialogueWorldTaskSequenceBoolEvent : null;
            StringStringEvent = "StringStringEvent" == eventToNotReset ? StringStringEvent : null;
            NumberLineSettingsEvent = "NumberLineSettingsEvent" == eventToNotReset ? NumberLineSettingsEvent : null;
            NumberLineSettingsFloatEvent = "NumberLineSettingsFloatEvent" == eventToNotReset ? NumberLineSettingsFloatEvent : null;
            PhoneAppEvent = "PhoneAppEvent" == eventToNotReset ? PhoneAppEvent : null;
            PhoneAppPhoneAppPageEvent = "PhoneAppPhoneAppPageEvent" == eventToNotReset ? PhoneAppPhoneAppPageEvent : null;
            PhoneScaleEvent = "PhoneScaleEvent" == eventToNotReset ? PhoneScaleEvent : null;
            GameObjectEvent = "GameObjectEvent" == eventToNotReset ? GameObjectEvent : null;
            BoolEvent = "BoolEvent" == eventToNotReset ? BoolEvent : null;
            ResourceItemValueResourceItemEvent = "ResourceItemValueResourceItemEvent" == eventToNotReset ? ResourceItemValueResourceItemEvent : null;
            PermanentCollectableItemValueEvent = "PermanentCollectableItemValueEvent" == eventToNotReset ? PermanentCollectableItemValueEvent : null;
            ResourceItemValueEvent = "ResourceItemValueEvent" == eventToNotReset ? ResourceItemValueEvent : null;
            WorldResourceNodeEvent = "WorldResourceNodeEvent" == eventToNotReset ? WorldResourceNodeEvent : null;
            PlaceableItemValueEvent = "PlaceableItemValueEvent" == eventToNotReset ? PlaceableItemValueEvent : null;
            WorldDropItemValueEvent = "WorldDropItemValueEvent" == eventToNotReset ? WorldDropItemValueEvent : null;
            QuestEvent = "QuestEvent" == eventToNotReset ? QuestEvent : null;
            TrialEvent = "TrialEvent" == eventToNotReset ? TrialEvent : null;
            TrialTrialItemEvent = "TrialTrialItemEvent" == eventToNotReset ? TrialTrialItemEvent : null;
            TrialIntEvent = "TrialIntEvent" == eventToNotReset ? TrialIntEvent : null;
            TrialTrialAnswerEvent = "TrialTrialAnswerEvent" == eventToNotReset ? TrialTrialAnswerEvent : null;
            TrialTrialAnswerBoolEvent = "TrialTrialAnswerBoolEvent" == eventToNotReset ? TrialTrialAnswerBoolEvent : null;
            TrialTrialPerformanceEvent = "TrialTrialPerformanceEvent" == eventToNotReset ? TrialTrialPerformanceEvent : null;
            TrialPerformanceEvent = "TrialPerformanceEvent" == eventToNotReset ? TrialPerformanceEvent : null;
            StringBoolEvent = "StringBoolEvent" == eventToNotReset ? StringBoolEvent : null;
            WorldTaskPerformanceEvent = "WorldTaskPerformanceEvent" == eventToNotReset ? WorldTaskPerformanceEvent : null;
            // A new event field needs its own line here too. A field left out of this list is
            // never cleared by this method.
            IntIntEvent = "IntIntEvent" == eventToNotReset ? IntIntEvent : null;
    }
}
