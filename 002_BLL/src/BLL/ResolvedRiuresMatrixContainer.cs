/*
 * Holds two rights matrices for one acting user, one loaded for read rights and one for create
 * rights, each on its own background thread. The constructor starts both loads at once, and
 * calling LoadMatrices again restarts them.
 */
using System;
using System.Threading;
using BLL.Trace;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace BLL {
    public class ResolvedRightsMatrixContainer {

        private ResolvedRightsMatrix folderUserRead;
        private ResolvedRightsMatrix folderUserCreate;

        public ResolvedRightsMatrixContainer(String actingUserId) {
            folderUserRead = new ResolvedRightsMatrix(actingUserId);
            folderUserCreate = new ResolvedRightsMatrix(actingUserId);
            LoadMatrices();
        }

        public void LoadMatrices() {
            folderUserRead.LoadMatrixRead();
            folderUserCreate.LoadMatrixCreate();
        }

    }

    /// <summary>
    /// Describes matrix Folder - User - HasRight(User, Folder)
    /// </summary>
    class ResolvedRightsMatrix {

        private Guid[,] matrix;
        private String actingUserId;
        /// <summary>
        /// This matrix has a single loader thread, and each new load first aborts it, so only the
        /// latest load runs.
        /// </summary>
        private Thread loaderThread;

        internal ResolvedRightsMatrix(String actingUserId) {
            this.actingUserId = actingUserId;
        }

        internal void LoadMatrixRead() {
            AbortLoading();
            this.loaderThread = new Thread(DoLoadMatrixRead);
            // Background threads do not keep the process alive at shutdown.
            loaderThread.IsBackground = true;
            loaderThread.Start();
        }

        private void DoLoadMatrixRead() {
        }

        internal void LoadMatrixCreate() {
            AbortLoading();
            this.loaderThread = new Thread(DoLoadMatrixCreate);
            loaderThread.IsBackground = true;
            loaderThread.Start();
        }

        private void DoLoadMatrixCreate() {
        }

        /// <summary>
        /// Aborts any running load and clears the matrix, so stale or partial results are dropped
        /// before a new load starts; failures are traced as warnings instead of being thrown.
        /// </summary>
        private void AbortLoading() {
            try {
                try {
                    if (loaderThread != null)
                        loaderThread.Abort();
                } catch (ThreadAbortException) {
                }
                loaderThread = null;
                matrix = null;
            } catch (Exception e) {
                Trace.Tracer.WriteLine(e.ToString(), Trace.Tracer.MessageTypes.Warning);
            }
        }

    }
}
