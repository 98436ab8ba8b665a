/*
 * Lists what can set off a logged action: user input such as clicks, keys, menus and drag and
 * drop, app and background events, timers, and errors. Members carry no explicit values, so they
 * are numbered from zero in declaration order, and inserting one shifts the number of every member
 * after it. Several texts here also appear in the action, object or sync trigger enums, so the
 * field a value is written to is what tells them apart.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    /// <summary>
    /// What set off the action: a user input, the machine itself, or a failure.
    /// </summary>
    public enum TriggerLogFieldValues
    {
        /// <summary>
        /// Click comes first, so it has the value zero that an unset field of this type holds.
        /// </summary>
        [LogFieldValue("click")]
        Click,

        [LogFieldValue("keyboard")]
        Keyboard,

        [LogFieldValue("machine")]
        Machine,

        /// <summary>
        /// Both "rightclickmenu" and "rightclick" exist below; they are separate labels and log
        /// separately.
        /// </summary>
        [LogFieldValue("rightclickmenu")]
        RightClickMenu,

        [LogFieldValue("click_outside")]
        ClickOutside,

        [LogFieldValue("silent")]
        Silent,

        [LogFieldValue("login_dialog")]
        LoginDialog,

        /// <summary>
        /// The "button" text is also an object label. ClickButton, ButtonClicked and Clicked below
        /// log three more distinct texts for similar inputs.
        /// </summary>
        [LogFieldValue("button")]
        Button,

        [LogFieldValue("thumbnail")]
        Thumbnail,

        [LogFieldValue("settingsmenu")]
        SettingsMenu,

        /// <summary>
        /// These two are for actions started by an error rather than by the user.
        /// </summary>
        [LogFieldValue("exception")]
        Exception,

        [LogFieldValue("failure")]
        Failure,

        /// <summary>
        /// Sync manager and pitch sync manager log distinct labels.
        /// </summary>
        [LogFieldValue("syncmanager")]
        SynchronizationManager,

        [LogFieldValue("pitchsyncmanager")]
        PitchSynchronizationManager,

        /// <summary>
        /// This text runs its words together, while MessageBusTimeout below uses underscores, so
        /// the text for a new member cannot be guessed from its neighbours.
        /// </summary>
        [LogFieldValue("applicationexittimeout")]
        ApplicationExitTimeout,

        [LogFieldValue("dropdown")]
        Dropdown,

        /// <summary>
        /// Records a failure raised when an HTTP status code is checked for success.
        /// </summary>
        [LogFieldValue("ensure_success_status_code_exception")]
        EnsureSuccessStatusCodeException,

        [LogFieldValue("dragdrop")]
        DragAndDrop,

        [LogFieldValue("import_pez")]
        ImportPez,

        [LogFieldValue("upload_command")]
        UploadCommand,

        [LogFieldValue("sidebar_button")]
        SidebarButton,

        [LogFieldValue("conflict_resolution")]
        ConflictResolution,

        [LogFieldValue("make_a_copy_feature")]
        MakeACopyFeature,

        [LogFieldValue("checkbox")]
        Checkbox,

        [LogFieldValue("connection_manager")]
        ConnectionManager,

        [LogFieldValue("rightclick")]
        RightClick,

        [LogFieldValue("present_button")]
        PresentButton,

        [LogFieldValue("join_button")]
        JoinButton,

        [LogFieldValue("mainmenu")]
        MainMenu,

        [LogFieldValue("click_close_button")]
        ClickCloseButton,

        /// <summary>
        /// RetryFromDialog logs "retry_from_dialog", not the "retry" text used by the status and
        /// action enums.
        /// </summary>
        [LogFieldValue("retry_from_dialog")]
        RetryFromDialog,

        [LogFieldValue("details_view")]
        DetailsView,

        /// <summary>
        /// Create, Open, Load, Sync and Init log the same text as an action value, and Init matches
        /// ActionLogFieldValues.Initialize.
        /// </summary>
        [LogFieldValue("create")]
        Create,

        /// <summary>
        /// Logged when a step is set off by the user being inactive.
        /// </summary>
        [LogFieldValue("inactive")]
        Inactive,

        [LogFieldValue("exit_detail_view")]
        ExitDetailView,

        [LogFieldValue("click_menu")]
        ClickMenu,

        [LogFieldValue("click_button")]
        ClickButton,

        #region Template Chooser

        /// <summary>
        /// These labels are used by the template chooser.
        /// </summary>
        [LogFieldValue("user")]
        User,

        [LogFieldValue("seekbar")]
        Seekbar,

        [LogFieldValue("toolbar")]
        Toolbar,

        [LogFieldValue("category_button")]
        CategoryButton,

        [LogFieldValue("color_button")]
        ColorButton,

        #endregion

        #region Crash

        /// <summary>
        /// The member is Crash but the logged text is "appcrash".
        /// </summary>
        [LogFieldValue("appcrash")]
        Crash,

        #endregion
        /// <summary>
        /// Unrecognized, Unknown, None and NotApplicable are four separate texts, so a query for an
        /// unknown trigger must name the one that was written.
        /// </summary>
        [LogFieldValue("unrecognized")]
        Unrecognized,
        /// <summary>
        /// Automatism, Auto and Automatic log three different texts, and Machine above logs a
        /// fourth, so a search covering them must list each.
        /// </summary>
        [LogFieldValue("automatism")]
        Automatism,
        [LogFieldValue("auto")]
        Auto,
        [LogFieldValue("internal")]
        Internal,
        [LogFieldValue("app")]
        App,
        [LogFieldValue("not_found")]
        NotFound,
        [LogFieldValue("unhandled_rule_failure")]
        UnhandledRuleFailure,
        [LogFieldValue("message_bus_timeout")]
        MessageBusTimeout,
        [LogFieldValue("main_app")]
        MainApp,
        [LogFieldValue("none")]
        None,
        [LogFieldValue("not_applicable")]
        NotApplicable,
        [LogFieldValue("shortcut")]
        Shortcut,
        /// <summary>
        /// Contextmenu logs "contextmenu", which is separate from "rightclickmenu" and
        /// "background_right_click_menu".
        /// </summary>
        [LogFieldValue("contextmenu")]
        Contextmenu,
        [LogFieldValue("event")]
        Event,
        [LogFieldValue("push")]
        Push,
        [LogFieldValue("load")]
        Load,
        [LogFieldValue("clicked")]
        Clicked,
        [LogFieldValue("button_clicked")]
        ButtonClicked,
        [LogFieldValue("keypress")]
        Keypress,
        /// <summary>
        /// Rightclick logs the same "rightclick" text as RightClick above. The names differ only in
        /// letter case, so the logs cannot show which member was used.
        /// </summary>
        [LogFieldValue("rightclick")]
        Rightclick,
        [LogFieldValue("lostfocus")]
        Lostfocus,
        [LogFieldValue("open")]
        Open,
        [LogFieldValue("drop")]
        Drop,
        [LogFieldValue("automatic")]
        Automatic,
        /// <summary>
        /// Manual logs "manual", the same text as SyncTriggerTypeLogFieldValues.Manual.
        /// </summary>
        [LogFieldValue("manual")]
        Manual,
        [LogFieldValue("escape")]
        Escape,
        [LogFieldValue("form_field")]
        FormField,
        [LogFieldValue("menu")]
        Menu,
        /// <summary>
        /// USR logs "usr", a separate text from the "user" written by User in the template chooser
        /// region.
        /// </summary>
        [LogFieldValue("usr")]
        USR,
        /// <summary>
        /// These two members are spelled in lower snake case, matching their logged text.
        /// </summary>
        [LogFieldValue("presentation_share_button")]
        presentation_share_button,
        [LogFieldValue("preview_start_present_button")]
        preview_start_present_button,
        [LogFieldValue("uiclick")]
        UIClick,
        [LogFieldValue("mouse")]
        Mouse,
        [LogFieldValue("task")]
        Task,
        [LogFieldValue("sidebar_item")]
        SidebarItem,
        [LogFieldValue("main_panel_button")]
        MainPanelButton,
        [LogFieldValue("main_menu_item")]
        MainMenuItem,
        [LogFieldValue("first_download")]
        FirstDownload,
        /// <summary>
        /// ProgramError logs separately from Exception and Failure above.
        /// </summary>
        [LogFieldValue("program_error")]
        ProgramError,
        [LogFieldValue("sync")]
        Sync,
        [LogFieldValue("app_event")]
        AppEvent,
        [LogFieldValue("init")]
        Init,
        [LogFieldValue("background_right_click_menu")]
        BackgroundRightClickMenu,
        [LogFieldValue("user_interaction")]
        UserInteraction,
        [LogFieldValue("background_service")]
        BackgroundService,

        [LogFieldValue("unknown")]
        Unknown,

        [LogFieldValue("app_updater")]
        AppUpdater,
        [LogFieldValue("app_window")]
        AppWindow,
        [LogFieldValue("coedit")]
        Coedit,
        [LogFieldValue("desktop")]
        Desktop,
        /// <summary>
        /// The same text is also an ObjectLogFieldValues label.
        /// </summary>
        [LogFieldValue("desktop_core_lorvino")]
        DesktopCoreLorvino,
        [LogFieldValue("device")]
        Device,
        /// <summary>
        /// Lorvino logs "lorvino", which the action and object enums also write.
        /// </summary>
        [LogFieldValue("lorvino")]
        Lorvino,
        [LogFieldValue("technical")]
        Technical,
        [LogFieldValue("force_check")]
        force_check,
        /// <summary>
        /// The member is timer and it logs "timer", unlike the "timer_sync" text of
        /// SyncTriggerTypeLogFieldValues.TimerSync, so one search will not match both.
        /// </summary>
        [LogFieldValue("timer")]
        timer,
    }
}
