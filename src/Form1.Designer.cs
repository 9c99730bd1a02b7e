namespace KiesLogger
{
    partial class Form1
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnStart = new System.Windows.Forms.Button();
            this.btnEnd = new System.Windows.Forms.Button();
            this.lbState = new System.Windows.Forms.Label();
            this.lbLogMessage = new System.Windows.Forms.Label();
            this.btnScreenShot = new System.Windows.Forms.Button();
            this.lbScreenShotMessage = new System.Windows.Forms.Label();
            this.lbVer = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(178, 191);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(136, 38);
            this.btnStart.TabIndex = 0;
            this.btnStart.Text = "시작 버튼";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnEnd
            // 
            this.btnEnd.Location = new System.Drawing.Point(320, 191);
            this.btnEnd.Name = "btnEnd";
            this.btnEnd.Size = new System.Drawing.Size(135, 38);
            this.btnEnd.TabIndex = 0;
            this.btnEnd.Text = "종료 버튼";
            this.btnEnd.UseVisualStyleBackColor = true;
            this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
            // 
            // lbState
            // 
            this.lbState.AutoSize = true;
            this.lbState.Location = new System.Drawing.Point(12, 142);
            this.lbState.Name = "lbState";
            this.lbState.Size = new System.Drawing.Size(109, 12);
            this.lbState.TabIndex = 1;
            this.lbState.Text = "로그수집 버튼 설명";
            // 
            // lbLogMessage
            // 
            this.lbLogMessage.AutoSize = true;
            this.lbLogMessage.Location = new System.Drawing.Point(60, 338);
            this.lbLogMessage.Name = "lbLogMessage";
            this.lbLogMessage.Size = new System.Drawing.Size(17, 12);
            this.lbLogMessage.TabIndex = 2;
            this.lbLogMessage.Text = "...";
            // 
            // btnScreenShot
            // 
            this.btnScreenShot.Location = new System.Drawing.Point(320, 79);
            this.btnScreenShot.Name = "btnScreenShot";
            this.btnScreenShot.Size = new System.Drawing.Size(135, 38);
            this.btnScreenShot.TabIndex = 0;
            this.btnScreenShot.Text = "화면 캡쳐버튼 ";
            this.btnScreenShot.UseVisualStyleBackColor = true;
            this.btnScreenShot.Click += new System.EventHandler(this.btnScreenShot_Click);
            // 
            // lbScreenShotMessage
            // 
            this.lbScreenShotMessage.AutoSize = true;
            this.lbScreenShotMessage.Location = new System.Drawing.Point(12, 43);
            this.lbScreenShotMessage.Name = "lbScreenShotMessage";
            this.lbScreenShotMessage.Size = new System.Drawing.Size(126, 12);
            this.lbScreenShotMessage.TabIndex = 3;
            this.lbScreenShotMessage.Text = "ScreenShot 버튼 설명";
            // 
            // lbVer
            // 
            this.lbVer.AutoSize = true;
            this.lbVer.Location = new System.Drawing.Point(176, 248);
            this.lbVer.Name = "lbVer";
            this.lbVer.Size = new System.Drawing.Size(34, 12);
            this.lbVer.TabIndex = 4;
            this.lbVer.Text = "ver : ";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(481, 269);
            this.Controls.Add(this.lbVer);
            this.Controls.Add(this.lbScreenShotMessage);
            this.Controls.Add(this.lbLogMessage);
            this.Controls.Add(this.lbState);
            this.Controls.Add(this.btnScreenShot);
            this.Controls.Add(this.btnEnd);
            this.Controls.Add(this.btnStart);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "KiesLogger_Simple";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnEnd;
        private System.Windows.Forms.Label lbState;
        private System.Windows.Forms.Label lbLogMessage;
        private System.Windows.Forms.Button btnScreenShot;
        private System.Windows.Forms.Label lbScreenShotMessage;
        private System.Windows.Forms.Label lbVer;
    }
}
