/*
 * Shows the stored results for the selected course in a grid and lets the user tick rides as
 * opponents. When the pilot route changes, newPilotroute binds a table from the shared database
 * through a BindingSource sorted by duration. Each completed binding then relabels, formats and
 * hides columns, and highlights rows that match the own rider and team. Clicking the leading
 * checkbox column adds or removes that ride's file with the opponent provider, and getOpponents
 * reads the ticked rows back as full paths. The database handle is fetched lazily and shared by
 * all instances through a static field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Resources;
using System.Reflection;

namespace TacxCourseInfo.NET.DetailPages
{
    public class DetailPage_Results : TacxCourseInfo.NET.Abstract.DetailPage
    {
        /// <summary>
        /// Supplies every column header text set in dataGridViewResults_DataBindingComplete, looked
        /// up by key.
        /// </summary>
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(TacxCourseInfo.NET.Form_Main).Assembly);
        /// <summary>
        /// Shared by all instances and fetched on first use in newPilotroute or markOwnResults.
        /// </summary>
        protected static TacxCourseInfo.NET.Database db;
        /// <summary>
        /// Key under which markOwnResults looks up the own name and own team properties.
        /// </summary>
        protected static String guid = TacxCourseInfo.NET.Program.getAssemblyGUID();

        /// <summary>
        /// Added to the panel only in newPilotroute, so the page shows no grid until a route has
        /// been chosen.
        /// </summary>
        private DataGridView dataGridViewResults = new DataGridView();
        private BindingSource bindingSource = new BindingSource();

        /// <summary>
        /// Konstruktor initialisiert das DataGridView
        /// </summary>
        public DetailPage_Results()
        {
            this.Dock = DockStyle.Fill;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewResults)).BeginInit();
            this.dataGridViewResults.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewResults.Name = "dataGridViewResults";
            // Adds the checkbox column before any data is bound, so it sits at index 0 ahead of
            // the columns generated from the table.
            this.initDataGridViewResults();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewResults)).EndInit();
        }

        /// <summary>
        /// Initialisiert das DataGridView das die Liste aller Treffer anzeigt
        /// </summary>
        private void initDataGridViewResults()
        {
            // This unbound column's values are not stored in the bound table; only
            // dataGridViewResults_CellClick sets them.
            DataGridViewCheckBoxColumn dcCheckboxColumn = new DataGridViewCheckBoxColumn();
            this.dataGridViewResults.Columns.Add(dcCheckboxColumn);
            dcCheckboxColumn.HeaderText = "Check Data";
            // dataGridViewResults_DataBindingComplete matches the name chk to give this column its
            // header.
            dcCheckboxColumn.Name = "chk";

            this.dataGridViewResults.CellClick += new DataGridViewCellEventHandler(this.dataGridViewResults_CellClick);
            this.dataGridViewResults.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dataGridViewResults_DataBindingComplete);
        }

        /// <summary>
        /// Zeigt die Ergebnisse zur neuen Pilotroute an
        /// </summary>
        public override void newPilotroute()
        {
            TacxCourseInfo.NET.Abstract.DetailPage.log.Debug("Neue Pilotroute (DetailPage_Results): " + pilotroute.getTerrain().getName() + ", " + pilotroute.getName());

            if (db == null) db = TacxCourseInfo.NET.Database.getInstance();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewResults)).BeginInit();

            // A fresh table for the route's terrain and course name replaces the previous data
            // source on every route change.
            this.bindingSource.DataSource = db.getResultsDataTable(pilotroute.getTerrain(), pilotroute.getName());

            this.dataGridViewResults.DataSource = this.bindingSource;
            this.dataGridViewResults.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewResults.MultiSelect = false;
            this.dataGridViewResults.Dock = DockStyle.Fill;
            this.dataGridViewResults.RowHeadersVisible = false;
            this.dataGridViewResults.AllowUserToAddRows = false;

            this.Controls.Add(this.dataGridViewResults);

            // Sort takes a column name. With no direction suffix the order is ascending, so the
            // shortest duration comes first.
            this.bindingSource.Sort = Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.duration);

            if (!this.dataGridViewResults.Created) this.dataGridViewResults.CreateControl();
            // A grid bound before keeps its columns and gets its rows anew here, under Mono without
            // a DataBindingComplete; a grid never shown is bound, and marked, once it is shown.
            if (this.dataGridViewResults.Columns.Contains(Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.rider)))
                markOwnResults(this.dataGridViewResults);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewResults)).EndInit();
        }

        /// <summary>
        /// Runs after every binding of the grid: Mono binds it only once it is shown, and again
        /// with new columns whenever it is shown anew.
        /// </summary>
        private void dataGridViewResults_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Every column, chk included, is made read-only. The checkbox still changes because
            // dataGridViewResults_CellClick writes its Value in code, not through cell editing.
            foreach (DataGridViewColumn dc in this.dataGridViewResults.Columns)
            {
                dc.ReadOnly = true;
                String name = dc.Name;
                bool visible = true;

                // Each column name is compared with an enum member name, so a branch applies only
                // when the bound table uses exactly that name. The hash, terrain, course, dist,
                // file, path and wind columns get headers but stay hidden.
                if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.hash))
                {
                    dc.HeaderText = resManager.GetString("s0039");
                    visible = false;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.terrain)) 
                {
                    dc.HeaderText = resManager.GetString("s0034");
                    visible = false;

                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.course)) 
                { 
                    dc.HeaderText = resManager.GetString("s0082");
                    visible = false;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.dist))
                {
                    dc.HeaderText = resManager.GetString("s0045");
                    // #,0.0 groups thousands and keeps one decimal, so 12345.67 shows as 12,345.7
                    // in an English culture.
                    dc.DefaultCellStyle.Format = "#,0.0";
                    dc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                    visible = false;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.duration)) 
                {
                    dc.HeaderText = resManager.GetString("s0021");
                    dc.DefaultCellStyle.Format = "HH:mm:ss";
                    visible = true;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.file)) 
                {
                    dc.HeaderText = resManager.GetString("s0012");
                    visible = false;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.path)) 
                {
                    dc.HeaderText = resManager.GetString("s0063");
                    visible = false;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.date)) 
                {
                    dc.HeaderText = resManager.GetString("s0020");
                    // d is the current culture's short date pattern.
                    dc.DefaultCellStyle.Format = "d";
                    visible = true;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.rider))
                {
                    dc.HeaderText = resManager.GetString("s0030"); 
                    visible = true;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.team)) 
                {
                    dc.HeaderText = resManager.GetString("s0089");
                    visible = true;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.avgWatt)) 
                {
                    dc.HeaderText = resManager.GetString("s0009");
                    // #,0 rounds to a whole number with thousands grouping, so 231.6 shows as 232.
                    dc.DefaultCellStyle.Format = "#,0";
                    dc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                    visible = true;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.avgCadence)) 
                {
                    dc.HeaderText = resManager.GetString("s0008");
                    dc.DefaultCellStyle.Format = "#,0";
                    dc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                    visible = true;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.avgSpeed)) 
                {
                    dc.HeaderText = resManager.GetString("s0007");
                    dc.DefaultCellStyle.Format = "#,0";
                    dc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                    visible = true;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.windstrength)) 
                {
                    dc.HeaderText = resManager.GetString("s0110");
                    visible = false;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.winddirection)) 
                {
                    dc.HeaderText = resManager.GetString("s0109");
                    visible = false;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.remark))
                {
                    dc.HeaderText = resManager.GetString("s0006");
                    visible = true;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRunAdd), TacxCourseInfo.NET.Database.FieldsViewRunAdd.winDirectionText)) 
                {
                    // The added text columns reuse the wind headers and also stay hidden.
                    dc.HeaderText = resManager.GetString("s0109");
                    visible = false;
                }
                else if (name == Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRunAdd), TacxCourseInfo.NET.Database.FieldsViewRunAdd.winStrengthText)) 
                {
                    dc.HeaderText = resManager.GetString("s0110");
                    visible = false;
                }
                else if (name == "chk")
                {
                    dc.HeaderText = resManager.GetString("s0117");
                    visible = true;
                }
                else
                {
                    // Any column not matched above shows the fixed label Unbenannt and stays
                    // visible.
                    dc.HeaderText = "Unbenannt";
                    visible = true;

                }
                // Sizes the column to its content once now. AllCells then keeps the width
                // following the cells, and hidden columns are sized as well.
                dataGridViewResults.AutoResizeColumn(dc.Index, DataGridViewAutoSizeColumnMode.AllCells);
                dc.Visible = visible;
                dc.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
            
            // Highlighting is redone after every binding because each binding can bring new rows
            // with default styles.
            markOwnResults(this.dataGridViewResults);
        }

        /// <summary>
        /// Trägt einen Gegner in das Opponent-Setup ein
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewResults_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            OpponentProvider.OpponentProv opponentProvider = OpponentProvider.OpponentProv.getInstance();

            int column = e.ColumnIndex;
            // Only clicks on the checkbox column of a data row count; a header click arrives with
            // RowIndex -1.
            if (column == 0 && e.RowIndex >= 0)
            {
                
                DataGridViewCell cellCheck = this.dataGridViewResults.Rows[e.RowIndex].Cells[0];
                // Path and file are read by position, 7 and 6, so this depends on chk being column
                // 0 and on the table's column order. getOpponents reads the same values by name.
                DataGridViewCell cellPath = this.dataGridViewResults.Rows[e.RowIndex].Cells[7];
                DataGridViewCell cellFile = this.dataGridViewResults.Rows[e.RowIndex].Cells[6];

                // A row missing either value is ignored, and its box keeps its state.
                if (!DBNull.Value.Equals(cellFile.Value) && !DBNull.Value.Equals(cellPath.Value))
                {
                    String path = System.IO.Path.Combine((String)cellPath.Value, (String)cellFile.Value);

                    // A fresh unbound cell holds null, which is treated as unticked.
                    if (cellCheck.Value == null) cellCheck.Value = false;
                    if (!(bool)cellCheck.Value)
                    {
                        // The box is ticked only after addOpponent returns. An ArgumentException
                        // leaves it unticked and shows a message box instead.
                        try
                        {
                            opponentProvider.addOpponent(path);
                            cellCheck.Value = !(bool)cellCheck.Value;
                        }
                        catch (ArgumentException)
                        {
                            MessageBox.Show("Max. 5 Gegner auswählen", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }

                    }
                    else
                    {
                        // The tick is cleared after removeOpponent returns, keeping the grid and
                        // the provider in step.
                        opponentProvider.removeOpponent(path);
                        cellCheck.Value = !(bool)cellCheck.Value; 
                    }
                }
            }
        }

        /// <summary>
        /// Erhält die Gegner bis zu 5, werden im Opponent-Setup gebraucht
        /// </summary>
        /// <returns></returns>
        public List<String> getOpponents()
        {
            // Reads the ticked boxes and gives each ride's full file path, as the opponent
            // provider holds it.
            DataGridViewRowCollection rowColl = this.dataGridViewResults.Rows;
            List<String> opponents = new List<String>();

            int i = 0;
            foreach (DataGridViewRow row in rowColl)
            {
                // true.Equals passes over null, DBNull and false without a cast, so rows never
                // clicked are skipped.
                if (!true.Equals(row.Cells[0].Value)) continue;
                // Rows are read in the grid's current order, which follows the duration sort
                // unless the grid was re-sorted.
                opponents.Add(System.IO.Path.Combine((String)row.Cells[Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.path)].Value, (String)row.Cells[Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.file)].Value));
                i++;

                // Stops after five paths even if more boxes are ticked; for example, seven ticked
                // rows give the first five in row order.
                if (i >= 5) break;
            }

            return opponents;
        }

        /// <summary>
        /// Paints yellow every row whose rider and team both equal the stored own name and own
        /// team. Rows that do not match are left untouched, so nothing here clears an earlier
        /// highlight.
        /// </summary>
        private void markOwnResults(DataGridView dataGridViewResults)
        {
            if (db == null) db = TacxCourseInfo.NET.Database.getInstance();

            // Both properties are read once per call, not once per row.
            String ownTeam = db.getPropertie(guid, TacxCourseInfo.NET.Database.Prop.OwnTeam);
            String ownName = db.getPropertie(guid, TacxCourseInfo.NET.Database.Prop.OwnName);

            foreach (DataGridViewRow row in dataGridViewResults.Rows)
            {
                String teamName = string.Empty;
                // A null cell leaves the empty string, and a DBNull cell also gives the empty
                // string through ToString. So a ride without a team matches only if the own team
                // is empty too.
                if (row.Cells[Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.team)].Value != null) teamName = row.Cells[Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.team)].Value.ToString();
                String name = string.Empty;
                // The name compared with the own name is read from the rider column.
                if(row.Cells[Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.rider)].Value != null) name = row.Cells[Enum.GetName(typeof(TacxCourseInfo.NET.Database.FieldsViewRun), TacxCourseInfo.NET.Database.FieldsViewRun.rider)].Value.ToString();    

                // The comparison is exact and case-sensitive. Because name is never null, a null
                // own name matches no row.
                if (name == ownName && teamName == ownTeam)
                {
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.Yellow;
                }
            }
        }
    }
}
