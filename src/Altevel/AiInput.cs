/*
 * Drives a computer-controlled player in a grid shooting game. Awake sets the difficulty from
 * stored prefs and subscribes to the player's hit, destroy and turn-begin events. Each turn start
 * or hit runs a coroutine that waits a random thinking time, picks a target, keeps it as the
 * aiming cell for AimingTime, then shoots. Targeting is a state machine: SeekShip fires at random
 * unhit cells, ShipHited probes around a hit, ShipRecognized extends the line of hits, and a
 * destroyed ship returns to SeekShip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TALVANIX;
using UnityEngine;

namespace Altevel
{
	public class AiInput: InputModule
	{
		/// <summary>
		/// Positions of hits on the current target ship, in hit order; cleared when a ship is
		/// destroyed.
		/// </summary>
		private List<Cell2D> recognizedShip = new List<Cell2D>();
		private bool isAiming;
		private Coroutine turnCoroutine;

		public TypeOfAiState CurrentAiState;
		public TypeOfDifficulty Difficulty = TypeOfDifficulty.Normal;
		public RangeF ThinkingTime = new RangeF(1f, 2f);
		public float AimingTime = 0.25f;
		public float HitIncreaseRate = 2f;

		public override bool IsAiming
		{
			// True only during the coroutine's aiming pause while a target cell is set.
			get { return isAiming && AimingCell != null; }
		}

		public List<Cell2D> NotHittedCells
		{
			get
			{
				// Builds a new list on every read by scanning the opponent's whole grid, with
				// dimension 0 as rows.
				List<Cell2D> cells = new List<Cell2D>();
				Cell2D cell;

				Cell2D[,] cells2d = Player.Opponent.Field.Cells;
				int lengthRow = cells2d.GetLength(0);
				int lengthColumn = cells2d.GetLength(1);
				for (int row = 0; row < lengthRow; row++)
				{
					for (int column = 0; column < lengthColumn; column++)
					{
						cell = cells2d[row, column];
						if (cell.IsHitted)
						{
							continue;
						}
						cells.Add(cell);
					}
				}
				return cells;
			}
		}

		protected virtual void Awake()
		{
			CurrentAiState = TypeOfAiState.SeekShip;
			int difficultyLevel = EncryptedPrefs.GetInt("AiDifficulty");
			// Until the tutorial flag is set the AI plays at Tutorial, whatever level is stored.
			Difficulty = EncryptedPrefs.GetBool("IsSinglePlayerStartTutorialWasShown") == false ? TypeOfDifficulty.Tutorial : (TypeOfDifficulty)difficultyLevel;

			// The opponent's rank label is published only outside network games; Tutorial and Easy
			// share the lowest rank.
			if (Singleton<BattleController>.Instance.GameType != TypeOfGame.Network) {
				string value = "CabinBoy";
				switch (Difficulty) {
					case TypeOfDifficulty.Tutorial:
					value = "CabinBoy";
					break;
					case TypeOfDifficulty.Easy:
					value = "CabinBoy";
					break;
					case TypeOfDifficulty.Normal:
					value = "Sailor";
					break;
					case TypeOfDifficulty.Hard:
					value = "WarrantOfficer";
					break;
					case TypeOfDifficulty.Nightmare:
					value = "Admiral";
					break;
				}

				LevelDataTransferer.Push("OpponentRank", value);
			}
			

			// Each subscription here is undone in OnDestroy.
			Player.ShipHitted += Player_ShipHitted;
			Player.ShipDestroyed += Player_ShipDestroyed;
			Player.TurnBegin += Player_TurnBegin;
		}

		private void OnDestroy()
		{
		    // Skips unsubscribing when no PlayerComponent is found.
		    if (Player == null) {
		        return;
		    }
			Player.ShipHitted -= Player_ShipHitted;
			Player.ShipDestroyed -= Player_ShipDestroyed;
			Player.TurnBegin -= Player_TurnBegin;
		}

		private void Player_TurnBegin(PlayerComponent obj) {
			StartTurn();
		}

		#region Player Operation

		private void Player_ShipHitted(PlayerComponent sender, ShipPart args)
		{
			// The first hit moves SeekShip to ShipHited and any later hit to ShipRecognized; the
			// turn then restarts so the AI fires again.
			recognizedShip.Add(args.Position);
			if (CurrentAiState == TypeOfAiState.SeekShip)
			{
				CurrentAiState = TypeOfAiState.ShipHited;
			}
			else
			{
				CurrentAiState = TypeOfAiState.ShipRecognized;
			}
			StartTurn();
		}

		private void Player_ShipDestroyed(PlayerComponent sender, Ship args)
		{
			recognizedShip.Clear();
			CurrentAiState = TypeOfAiState.SeekShip;
		}

		#endregion

		public void StartTurn()
		{
			// Stopping the pending coroutine keeps only one delayed shot in flight when a hit and
			// a turn start arrive close together.
			if (turnCoroutine != null)
			{
				StopCoroutine(turnCoroutine);
			}
            turnCoroutine = StartCoroutine(MakeTurnDelayed());
        }

		private IEnumerator MakeTurnDelayed()
		{
			if (IsEnabled == false){
				yield break;
			}
            // Float Random.Range includes both ends, so with the default 1–2 s range and
            // HitIncreaseRate 2 a ShipRecognized turn waits 0.5–1 s.
            float wait = UnityEngine.Random.Range(ThinkingTime.Min, ThinkingTime.Max);

            if (CurrentAiState == TypeOfAiState.ShipRecognized)
			{
				wait /= HitIncreaseRate;
			}

			yield return new WaitForSeconds(wait);

			// The setter drops the value while IsEnabled is false, so IsAiming then stays false.
			AimingCell = GetAimingCell(Difficulty);

			isAiming = true;
			if (AimingTime > 0f)
			{
				yield return new WaitForSeconds(AimingTime);
			}

			Shoot();

			isAiming = false;
        }

		/// <summary>
		/// Without a prepared target it picks one from the state alone, skipping the difficulty
		/// rules; the target is cleared after firing.
		/// </summary>
		public void Shoot() {
			if (AimingCell == null) {
				AimingCell = GetAimingCell();
			}
			Player.Shoot(AimingCell);
			AimingCell = null;
		}

		/// <summary>
		/// Tutorial and Easy redraw when the first pick holds an object, with chance 0.5 and 0.25;
		/// Normal and Hard return one fresh draw; Nightmare makes up to two fresh draws, returning
		/// the first that holds an object, else the second.
		/// </summary>
		private Cell2D GetAimingCell(TypeOfDifficulty difficulty) {
			Cell2D cell = GetAimingCell();
			TacticalObject containmentObj = cell.ContainmentObj;
			// One uniform value in [0,1] decides both redraw rules; 0.3 redraws on Tutorial but
			// not on Easy.
			float shipProbabilty = UnityEngine.Random.value;
		    switch (difficulty) {
		    	#region Case Tutorial
		        case TypeOfDifficulty.Tutorial:
		            if (containmentObj != null && (shipProbabilty < 0.5f)) {
						cell = GetAimingCell();
					}
		            break;
		            #endregion
		            #region Case Easy
		        case TypeOfDifficulty.Easy:
		            if (containmentObj != null && (shipProbabilty < 0.25f)) {
						cell = GetAimingCell();
					}
				break;
					#endregion
				#region Case Normal
		        case TypeOfDifficulty.Normal:
		            return GetAimingCell();
					#endregion
					#region Case Hardd
				case TypeOfDifficulty.Hard:
					for (int i = 0; i < 1; i++) {
						cell = GetAimingCell();
						containmentObj = cell.ContainmentObj;
                        if (containmentObj != null)
                        {
							return cell;
                        }
					}
		            break;
                #endregion
                #region Case Nightmare
		        case TypeOfDifficulty.Nightmare:
		            for (int i = 0; i < 2; i++) {
						cell = GetAimingCell();
						containmentObj = cell.ContainmentObj;
						if (containmentObj != null) {
							return cell;
						}
					}
				break;
                #endregion
        }

			return cell;
		}

		#region Cell retrieving
		/// <summary>
		/// Any other state yields null.
		/// </summary>
		private Cell2D GetAimingCell()
		{
			switch (CurrentAiState)
			{
				case TypeOfAiState.SeekShip:
					return GetRandomCell(NotHittedCells);

				case TypeOfAiState.ShipHited:
					// Probes around the most recent hit.
					return GetRandomNearCell(recognizedShip.Last());

				case TypeOfAiState.ShipRecognized:
					return GetNextShipCell(recognizedShip);

			}
			return null;
		}

		private Cell2D GetRandomCell(List<Cell2D> cells)
		{
			// Integer Random.Range excludes the maximum, so every index 0..Count-1 is equally
			// likely.
			return cells[UnityEngine.Random.Range(0, cells.Count)];
		}

		private Cell2D GetRandomNearCell(Cell2D cell)
		{
			List<Cell2D> cells = GetNearCells(cell);
			List<Cell2D> availableCells = cells.Where(c => c.IsHitted == false).ToList();
			return availableCells[UnityEngine.Random.Range(0, availableCells.Count)];
		}

		/// <summary>
		/// Orientation comes from the recordedShip field and extents from the argument; hits (3,5)
		/// and (4,5) are horizontal, giving candidates (2,5) and (5,5) when on the field, and one
		/// unhit candidate is chosen at random.
		/// </summary>
		public Cell2D GetNextShipCell(List<Cell2D> recognizedCells)
		{
			bool isHorizontal = AiInput.IsHorizontal(recognizedShip);
			List<Cell2D> cells = new List<Cell2D>();
			PlayerComponent opponent = Player.Opponent;
			SBField field = opponent.Field;
			if (isHorizontal)
			{
				int minX = recognizedCells.Min(x => x.X);
				int maxX = recognizedCells.Max(x => x.X);
				int y = recognizedCells[0].Y;
				if (field.IsOnField(minX - 1, y))
				{
					cells.Add(field[minX - 1, y]);
				}
				if (field.IsOnField(maxX + 1, y))
				{
					cells.Add(field[maxX + 1, y]);
				}
			}
			else
			{
				int minY = recognizedCells.Min(y => y.Y);
				int maxY = recognizedCells.Max(y => y.Y);
				int x = recognizedCells[0].X;
				if (field.IsOnField(x, minY - 1))
				{
					cells.Add(field[x, minY - 1]);
				}
				if (field.IsOnField(x, maxY + 1))
				{
					cells.Add(field[x, maxY + 1]);
				}
			}
			List<Cell2D> availableCells = cells.Where(c => c.IsHitted == false).ToList();
			return availableCells[UnityEngine.Random.Range(0, availableCells.Count)];
		}

		/// <summary>
		/// Returns the orthogonal neighbours that lie on the opponent's field, so a corner cell
		/// yields two.
		/// </summary>
		private List<Cell2D> GetNearCells(Cell2D cell)
		{
			List<Cell2D> cells = new List<Cell2D>();
			SBField field = Player.Opponent.Field;
			if (field.IsOnField(cell.X, cell.Y - 1))
			{
				cells.Add(field[cell.X, cell.Y - 1]);
			}
			if (field.IsOnField(cell.X, cell.Y + 1))
			{
				cells.Add(field[cell.X, cell.Y + 1]);
			}
			if (field.IsOnField(cell.X - 1, cell.Y))
			{
				cells.Add(field[cell.X - 1, cell.Y]);
			}
			if (field.IsOnField(cell.X + 1, cell.Y))
			{
				cells.Add(field[cell.X + 1, cell.Y]);
			}
			return cells;
		}
		#endregion


		#region Extensions

		/// <summary>
		/// With fewer than two cells the orientation is a coin flip; otherwise the first two cells
		/// are horizontal when their Y values match.
		/// </summary>
		public static bool IsHorizontal(List<Cell2D> cells)
		{
			if (cells == null){
				return true;
			}
			if (cells.Count <= 1){
				return (UnityEngine.Random.Range(-1f, 1f) > 0f);
			}
			return cells[0].Y == cells[1].Y;
		}

		#endregion

	}
}
