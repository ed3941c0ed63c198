#!/bin/sh
# Stand-in for the Pocket PC's help viewer, which this machine lacks. start.sh points Mono's
# MONO_HELP_VIEWER at it, so Help.ShowHelp runs it with the help document and topic that the
# program asks for; it prints them and shows no help, for there is no help document here.
echo "help viewer (stand-in): $*"
