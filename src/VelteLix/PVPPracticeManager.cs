using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	// Shooting practice in the PvP scene: dummies stand up on the cells of the practice field
	// (pvpLineCount rows by pvpColumnCount columns, pvpCellWidth apart, starting pvpSpaceCount rows
	// ahead), one more every two seconds up to one per row; a dummy shot down is cleared away.
	public class PVPPracticeManager : EventDispatcher
	{
		private static PVPPracticeManager _instance;

		private static string _targetLibrary = "RS_MaleBody";

		private List<Role> _targetList = new List<Role>();

		private HashMap _cellMap = new HashMap();

		private Timer _timer;

		private bool _isStart;

		public PVPPracticeManager()
		{
			// Ticks every 2000 ms, and each tick adds at most one dummy.
			_timer = new Timer(2000, 0);
			_timer.addEventListener(Events.TIMER, timerHandler);
		}

		public static PVPPracticeManager instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new PVPPracticeManager();
				}
				return _instance;
			}
		}

		public void start()
		{
			if(_isStart)
			{
				return;
			}
			_isStart = true;
			addTarget();
			_timer.start();
		}

		public void stop()
		{
			if(!_isStart)
			{
				return;
			}
			_isStart = false;
			_timer.stop();
			for(int i = 0; i < _targetList.Count; i++)
			{
				_targetList[i].removeEventListener(Events.DEAD, targetDead);
				_targetList[i].free();
			}
			_targetList.Clear();
			_cellMap.clear();
		}

		private void timerHandler(Events evt)
		{
			// The cap is one dummy per row, not one per cell. With 3 rows the field holds at most
			// 3 dummies, however many columns it has.
			if(_targetList.Count < GameConstants.pvpLineCount)
			{
				addTarget();
			}
		}

		private void addTarget()
		{
			// If the role table has no entry for the dummy library, nothing is made. The timer
			// keeps ticking and tries again.
			if(GameData.roleXMLMap.get(_targetLibrary) == null)
			{
				return;
			}
			List<string> freeCells = new List<string>();
			for(int line = 0; line < GameConstants.pvpLineCount; line++)
			{
				for(int column = 0; column < GameConstants.pvpColumnCount; column++)
				{
					// A cell is free while nothing is stored under its "line_column" key. The same
					// key is split back into line and column below.
					if(_cellMap.get(line + "_" + column) == null)
					{
						freeCells.Add(line + "_" + column);
					}
				}
			}
			// When every cell is taken, this tick adds nothing.
			if(freeCells.Count == 0)
			{
				return;
			}
			string cell = freeCells[Random.Range(0, freeCells.Count)];
			string[] lineColumn = cell.Split('_');
			int cellLine = StringUtil.chgInt(lineColumn[0]);
			int cellColumn = StringUtil.chgInt(lineColumn[1]);

			Role role = new Role(_targetLibrary, null, null);
			role.groupName = GameConstants.pvpDefence;
			role.isPVPPlayer = true;
			role.sprite.show();
			// The columns are centred on the field's middle line.
			role.sprite.position = new Vector3(
				(cellColumn - (GameConstants.pvpColumnCount - 1) / 2f) * GameConstants.pvpCellWidth,
				0f,
				(cellLine + GameConstants.pvpSpaceCount) * GameConstants.pvpCellWidth);
			// Turned 180 degrees about Y so that it faces along -Z, back toward the origin.
			role.sprite.unityGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
			role.start();
			role.addEventListener(Events.DEAD, targetDead);
			_targetList.Add(role);
			_cellMap.put(cell, role);
		}

		private void targetDead(Events evt)
		{
			Role role = (Role)evt.data.get("role");
			// Ignores roles that are not in the list, so one death frees its cell and is cleared
			// only once.
			if(role == null || !_targetList.Contains(role))
			{
				return;
			}
			role.removeEventListener(Events.DEAD, targetDead);
			_targetList.Remove(role);
			// The role does not keep its cell key, so the key is found by scanning for the role.
			ArrayList cells = _cellMap.getKeyList();
			for(int i = 0; i < cells.Count; i++)
			{
				if(_cellMap.get(cells[i]) == role)
				{
					_cellMap.remove(cells[i]);
				}
			}
			Events param = new Events();
			param.data.put("role", role);
			// The dummy stays down a moment before it is cleared.
			BatchManager.instance.addTask(param, freeTarget, 2f);
		}

		private void freeTarget(Events evt)
		{
			Role role = (Role)evt.data.get("role");
			if(role != null)
			{
				role.free();
			}
		}
	}
}
