/*
 * Looks up the map square at the coordinates the task screen asks for and returns it in one reused
 * TaskData.
 */
using GameUI;

namespace UIContent
{
    public class TaskContent : GameContent
    {
        #region Unit_Data
        
        private Task _view = null;
        private TaskData _taskData = new TaskData();
        #endregion

        public TaskContent(UIBehaviour view) : base(view)
        {
        }
        #region Override_Go

        protected override void GetView(UIBehaviour view)
        {
            _view = view as Task;
        }
        #endregion

        #region Public_Go

        public TaskData RequirTaskData(int posx, int posy)
        {
            // Each call replaces the square in the shared TaskData, so any holder of the returned
            // object sees the latest lookup.
            _taskData.MapSquare = GameManager.GetMapSquareManager().GetMapSquare(posx, posy);
            return _taskData;
        }
        #endregion

    }
}
