using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class AllocPromptTrigger: CommonTrigger
    {
        public AllocPromptTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            // Prompts only when the adult section holds more people than are currently allocated,
            // i.e. some are idle.
            int adult_count = _tribe_info.GetCount(Conf.ConfManager.Instance.SectionAges[(int)Conf.AgeType.Adult]);
            if(adult_count > _tribe_info.AllocInfo.TotalCount)
            {
                EventInfo info = _event_manager.AllocEvent();
                info._name = "AllocPrompt";
                _event_manager.AppendEvent(info);
            }
        }
    }
}
