using UnityEngine;

namespace VelteLix
{
    /// <summary>
    /// The city quest-giver's task window: checkTaskHandler asks the server for the task, and the
    /// confirm button takes it.
    /// </summary>
    public class TaskModule : ModuleInterfaceNGUI
    {
        private static TaskModule _instance;

        private TaskView _root;

        /// <summary>
        /// Building the window in the constructor means the first use of instance creates it.
        /// </summary>
        public TaskModule()
        {
            init();
        }

        public static TaskModule instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TaskModule();
                }
                return _instance;
            }
        }

        private void init()
        {
            initWindow("TaskView");
            _root = (TaskView)view;
            _root.layer = NUIInterface.MiddleLayer;
        }

        public override void show()
        {
            base.show();
            _root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
            _root.addEvent(_root.ConfirmButton, Events.MOUSE_CLICK, confirmClick);
            // The name is set again on every show, so it always shows the current role.
            _root.NickName.text = GameData.mainRole.screenName;
        }

        /// <summary>
        /// Asks the server for the quest-giver's current task.
        /// </summary>
        public void checkTaskHandler()
        {
            RecvTaskSendBean sendBean = new RecvTaskSendBean();
            sendBean.cmd = "taskHandler";
            sendBean.handler = "queryTask";
            send(sendBean);
        }

        /// <summary>
        /// The task is asked for and the window closes at once, without waiting for the server's
        /// reply.
        /// </summary>
        private void confirmClick(Events evt)
        {
            RecvTaskSendBean sendBean = new RecvTaskSendBean();
            sendBean.cmd = "taskHandler";
            sendBean.handler = "recvTask";
            send(sendBean);
            hide();
        }

        private void closeClick(Events evt)
        {
            hide();
        }
    }
}
