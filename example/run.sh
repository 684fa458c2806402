#!/usr/bin/env bash
# Builds the project, starts both stand-ins (stubs/) on this machine, runs the example against
# them through example/App.config, then stops them.
set -e
cd "$(dirname "$0")/.."
dotnet build Backend.slnx -v q -nologo
out=bin/Debug/net48
mono stubs/FeedbackService/$out/FeedbackService.exe 8765 feedback-service-data & feedback=$!
mono stubs/LeaderboardService/$out/LeaderboardService.exe 8766 & leaderboard=$!
trap 'kill $feedback $leaderboard' EXIT
sleep 2
mono example/$out/Example.exe
