/*
 * Runs a two-player X and O game on a square grid of buttons. Each click writes X or O on the
 * button, stores the player number in m_board at coordinates read from the button's name, and then
 * checks for a full line through that cell, or a draw once every cell is filled. A configuration
 * panel bound to Rows takes a size from 1 to 9. btnSet_Click rebuilds the grid with that many rows
 * and columns, then calls ResetBoard to clear the game state. Binding validation errors color the
 * text box yellow and show the message as a tooltip.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SilverlightApplication5
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();

            m_turn = 1;
            m_board = new int[MaxRow, MaxRow];
            MaxMoveNo = MaxRow*MaxRow;
            // Binding the panel to this page lets the text box bind to Rows.
            gridInput.DataContext = this;

            gridInput.Visibility = Visibility.Collapsed;
        }

        private int   m_turn;
        private int[,] m_board;
        private int MaxMoveNo;
        private int moveNo = 0;
        private int MaxRow = 3;     /* 3x3 grid */
        private int _rows;
        /// <summary>
        /// An out-of-range value sets _rows to 0 and then throws, and btnSet_Click reads a 0 as no
        /// usable size.
        /// </summary>
        public int Rows { get { return _rows; } set { if (value > 9 || value < 1) { _rows = 0; throw new Exception("Please enter a value between 1 - 9."); }; _rows = value; }  }
        private bool game_ended = false;

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (game_ended) return;
            if (( sender as Button).Content != "X" &&  (sender as Button).Content != "O" )
            {
                ( sender as Button).Content = (m_turn ==1 ) ? "X":"O";
                // extract X & Y from Button Name
				int buttonNameLength = (sender as Button).Name.Length;
                // Button names follow the pattern btn{row}{col}, so the last two characters are
                // the coordinates, for example btn12 gives x=1, y=2. This works because indices
                // never exceed 8.
                int x = int.Parse( (sender as Button).Name[buttonNameLength-2].ToString() );
                int y = int.Parse( (sender as Button).Name[buttonNameLength-1].ToString() );

                // The board check guards the cell a second time, apart from the button text.
                if (m_board[x, y] == 0)
                {
                    // m_board holds 0 for an empty cell and 1 or 2 for a player. After a move with
                    // no win, m_turn flips through (m_turn % 2) + 1, so 1 becomes 2 and 2 becomes
                    // 1.
                    m_board[x, y] = m_turn;

                    // increment the no. of moves
                    moveNo++;

                    // check for winning condition
                    if (CheckWinner(x, y))
                    {
                        // print result
                        MessageBox.Show(String.Format("The winner is Player {0}", m_turn));
                        game_ended = true;
                    }
                    else
                    {
                        // A draw is tested only when the move did not win, and it happens when
                        // moveNo reaches the cell count, for example 9 on a 3x3 board.
                        if (moveNo == MaxMoveNo)
                        {
                            // print result
                            MessageBox.Show("Game result is a draw");
                            game_ended = true;
                        }

                        // allow the other player to play
                        m_turn = (m_turn % 2) + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Only the lines through the last move are checked, and only for the current player. Each
        /// loop breaks at the first cell the player does not own and returns true on reaching index
        /// n-1. A diagonal is checked only when the cell lies on it: x==y for the main diagonal and
        /// x+y==n-1 for the other. On a 3x3 board, (1,1) lies on both diagonals and (0,2) only on
        /// the second.
        /// </summary>
        private bool CheckWinner(int x, int y)
        {
            int i;
            int n = MaxRow;


            // check the column
            for (i=0; i < n; i++)
            {
                if ( m_board[i,y]!=m_turn)
                {
                    break;
                }
                else if (i==(n-1) ) return true;
            }

            // check the row
            for (i=0; i < n; i++)
            {
                if ( m_board[x,i]!=m_turn)
                {
                    break;
                }
                else if (i==(n-1) ) return true;
            }

            // check the first diagonal
            if (x==y)
            {
                for (i=0; i < n; i++)
                {
                    if ( m_board[i,i]!=m_turn)
                    {
                        break;
                    }
                    else if (i==(n-1) ) return true;
                }
            }

            // check the other diagonal
            if (x + y == n - 1)
            {
                for (i=0; i < n; i++)
                {
                    if ( m_board[i,n-i-1]!=m_turn)
                    {
                        break;
                    }
                    else if (i==(n-1) ) return true;
                }

            }
            
            return false;

        }

        private void btn_reset_Click(object sender, RoutedEventArgs e)
        {
            ResetBoard();
        }

        private void ResetBoard()
        {
            game_ended = false;
            m_turn = 1;
            moveNo = 0;

            // The board is reallocated at MaxRow, so a newly chosen size takes effect here, and
            // MaxMoveNo is recomputed below to match.
            m_board = new int[MaxRow, MaxRow];
            // Assume: all buttons are in the grid
            foreach (Control ctrl in GridBoard.Children)
            {
                if (ctrl is Button) (ctrl as Button).Content = "";
            }

            MaxMoveNo = MaxRow * MaxRow;
        }


        private void btnAddButton_Click(object sender, RoutedEventArgs e)
        {
            // show config grid
            GridBoard.Visibility = Visibility.Collapsed;
            gridInput.Visibility = Visibility.Visible;

        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            try  // update _rows with integer value checking for empty text box
            {
                // UpdateSource runs the Rows setter, which throws on a value out of range; text that
                // is not a number never reaches it, so _rows is cleared first.
                _rows = 0;
                txtRows.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
            catch (Exception)
            {
                return;
            }
            // A size of 0 means the setter rejected the value or never ran, so the existing grid
            // is left unchanged.
            if (_rows == 0) return;

            GridBoard.Children.Clear();
            GridBoard.RowDefinitions.Clear();
            GridBoard.ColumnDefinitions.Clear();

            // MaxRow is set before the loops and before ResetBoard, because both size everything
            // from it.
            MaxRow = _rows;

            // add rows and cols definition
            for (int i = 0; i < MaxRow; i++)
            {
                GridBoard.RowDefinitions.Add(new RowDefinition());
                GridBoard.ColumnDefinitions.Add(new ColumnDefinition());
            }

            // add buttons into grid
            for (int i = 0; i < MaxRow; i++)
            {
                for (int j = 0; j < MaxRow; j++)
                {
                    Button btn = new Button();
                    btn.Width = 30;
                    btn.Height = 30;
                    btn.Content = "";
                    btn.SetValue(Grid.RowProperty, i);
                    btn.SetValue(Grid.ColumnProperty, j);
                    // This name format is what btn_Click parses back into board coordinates.
                    btn.Name = String.Format("btn{0}{1}", i, j);
					
					// Set up Button Click event handler
                    btn.Click += new RoutedEventHandler(this.btn_Click);
                    GridBoard.Children.Add(btn);
                }
            }

            // ResetBoard runs after the buttons are added, so it allocates the board at the new
            // size and blanks the new buttons.
            ResetBoard();

            // show result grid
            gridInput.Visibility = Visibility.Collapsed;
            GridBoard.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// The panel is hidden without applying the entered size.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // show result grid
            gridInput.Visibility = Visibility.Collapsed;
            GridBoard.Visibility = Visibility.Visible;

        }

        private void gridInput_BindingValidationError(object sender, ValidationErrorEventArgs e)
        {
            // Added marks a new validation error, and the other branch runs when an error is
            // removed and restores the normal look.
            if (e.Action == ValidationErrorEventAction.Added)
            {
                // Set yellow background
                (e.OriginalSource as Control).Background = new SolidColorBrush(Colors.Yellow);
                // Report exception message into tool tip 
                ToolTipService.SetToolTip(e.OriginalSource as TextBox, e.Error.Exception.Message);
            }
            else
            {
                // Set back to white
                (e.OriginalSource as Control).Background = new SolidColorBrush(Colors.White);
                // Clear previous tool tip
                ToolTipService.SetToolTip(e.OriginalSource as TextBox, null);

            }

        }


    }
}
